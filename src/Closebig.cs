/*
 * Its OnEnable body is empty, so enabling this component does nothing.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.AI;


public class Closebig : MonoBehaviour
{
  

    void OnEnable()
    {
    }
}
