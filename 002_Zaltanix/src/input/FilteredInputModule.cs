using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace zaltanix.input
{
	// FilteredInputModule.cs
	// An input module that, while a filter is on (clickableObject not null), lets through only the
	// touches on the GameObject named clickableObject (any touch if it is "") and then calls
	// onTouchHandled once the touch is processed, or the touches on one of the
	// clickableWithoutCallbackObjects; any other touch is dropped and onTouchUnhandled is called.
	// A touch hits a GameObject when it or one of its parents has that name.
	public class FilteredInputModule : StandaloneInputModule
	{
		public delegate void OnTouchHandled();
		public delegate void OnTouchUnhandled();

		public string clickableObject;
		public string[] clickableWithoutCallbackObjects;
		public OnTouchHandled onTouchHandled;
		public OnTouchUnhandled onTouchUnhandled;

		private bool _isTouchHandled;

		public bool isFilterEnabled => clickableObject != null;

		public override void Process()
		{
			if (isFilterEnabled && Input.GetMouseButtonDown(0))
			{
				List<RaycastResult> results = new List<RaycastResult>();
				eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = Input.mousePosition }, results);
				GameObject target = results.Count > 0 ? results[0].gameObject : null;
				_isTouchHandled = clickableObject.Length == 0 || Hits(target, clickableObject);
				if (!_isTouchHandled && (clickableWithoutCallbackObjects == null || !Array.Exists(clickableWithoutCallbackObjects, objectName => Hits(target, objectName))))
				{
					if (onTouchUnhandled != null)
						onTouchUnhandled();
					return;
				}
			}
			bool isRelease = Input.GetMouseButtonUp(0);
			base.Process();
			if (isRelease && _isTouchHandled)
			{
				_isTouchHandled = false;
				if (onTouchHandled != null)
					onTouchHandled();
			}
		}

		private static bool Hits(GameObject target, string objectName)
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
				if (t.name == objectName)
					return true;
			return false;
		}
	}
}
