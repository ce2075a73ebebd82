/*
 * Extends ScrollRect so other code can react to the start and end of a user drag. InitializeEvents
 * stores one callback for each. The overridden drag handlers run the base scroll behaviour first
 * and then the callback, skipping it while none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomScrollView : ScrollRect {
	/*created delegates*/
	public delegate void vOnBeginDrag ();
	public delegate void vOnEndDrag ();
	
	/*created instances of the created delegates*/
	private vOnBeginDrag onBeginDrag;
	private vOnEndDrag onEndDrag;
	
	/*initializer function to be called*/
	public void InitializeEvents(vOnBeginDrag begin, vOnEndDrag end) {
		// Calling again replaces the previous callbacks; passing null clears one.
		onBeginDrag = begin; //assign delegate begin function to instance function
		onEndDrag = end; //assign delegate end function to instance function
	}
	
	/*override OnBeginDrag event and added custom delegate instances*/
	public override void OnBeginDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		base.OnBeginDrag (eventData);
		if (onBeginDrag != null)
			onBeginDrag ();
	}
	
	/*override OnEndDrag event and added custom delegate instances*/
	public override void OnEndDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		base.OnEndDrag(eventData);
		if (onEndDrag != null)
			onEndDrag ();
	}
}
