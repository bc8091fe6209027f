/*
 * Button that also reacts to UI cancel events by logging and invoking its onCancel listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CancelButton : Button, ICancelHandler
{
	public UnityEvent onCancel= new UnityEvent();
	public void OnCancel(BaseEventData eventData)
	{
		print("CANCEL PRESSED");
		onCancel.Invoke();
	}
}
