/*
 * Callback signatures; EventWithNoArgs backs the close, load and reply events.
 */
using UnityEngine;

public delegate void EventWithInt(int pValue);
public delegate void EventWithNoArgs();
