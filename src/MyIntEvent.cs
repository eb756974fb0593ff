/*
 * A serializable UnityEvent with one int argument, so the inspector can bind int handlers.
 */
using UnityEngine;
using UnityEngine.Events;
[System.Serializable]
public class MyIntEvent : UnityEvent<int>
{
}
