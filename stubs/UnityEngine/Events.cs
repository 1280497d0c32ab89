// Stand-in for Unity's engine (UnityEngine.Events, UnityEngine.EventSystems): UI events, the event system and pointer data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new();
		public void RemoveAllListeners() => calls.Clear();
		internal UnityEventBase Clone(Func<object, object> map)
		{
			var e = (UnityEventBase)MemberwiseClone();
			e.calls = calls.Select(d => map(d.Target) is { } t && !ReferenceEquals(t, d.Target) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d).ToList();
			return e;
		}
	}
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// Selection is not tracked here, unlike Unity's event system.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { }
		void OnEnable() => current = this;
		void OnDisable() { if (current == this) current = null; }
	}
	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}
}
