/*
 * Each time this is enabled, it moves this object to sibling index 10 under its parent.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WXB;
public class chengji2 : MonoBehaviour {
	void OnEnable(){
		transform.SetSiblingIndex (10);
	}
}
