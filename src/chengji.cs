/*
 * Each time this is enabled, it moves this object to sibling index 19 under its parent.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WXB;
public class chengji : MonoBehaviour {
	void OnEnable(){
		transform.SetSiblingIndex (19);
	}
}
