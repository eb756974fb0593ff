/*
 * Parameterless UnityEvent made serializable so its handlers can be assigned in the Inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class VideoPlayerEvent : UnityEvent
{}
