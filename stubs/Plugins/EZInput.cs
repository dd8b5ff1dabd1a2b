// Stand-in for the EZ GUI UI plug-in: its pointer events, the UI manager, and the one base class
// of the controls that take input. No rendering; the host drives a control with Press, Release
// and Tap.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

/// <summary>One pointer event as a control hands it to its input delegates.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, RELEASE_OFF }

	public INPUT_EVENT evt;
	public UIInputControl targetObj;
}

/// <summary>The scene's UI manager: remembers the control last pressed.</summary>
public class UIManager : MonoBehaviour
{
	static UIManager current;
	public GameObject FocusGameObject;
	public Camera uiCamera;

	/// <summary>The scene's UI manager; one is made when the scene has none.</summary>
	public static UIManager instance {
		get {
			if (current == null)
				current = new GameObject("UIManager").AddComponent<UIManager>();
			return current;
		}
	}

	void Awake()
	{
		current = this;
	}

	/// <summary>The camera the UI is drawn with: the manager's uiCamera, else the main camera.</summary>
	public static Camera mainCamera {
		get { return instance.uiCamera != null ? instance.uiCamera : Camera.main; }
	}
}

/// <summary>
/// A control that takes pointer input. Each event goes to the input delegates, then calls
/// methodToInvoke on scriptWithMethodToInvoke when it is the event whenToInvoke names. A DISABLED
/// control takes no new press; a hold already under way ends normally.
/// </summary>
public class UIInputControl : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public object data;
	EZInputDelegate inputDelegates;
	CONTROL_STATE state = CONTROL_STATE.NORMAL;
	bool held;

	public object Data { get { return data; } set { data = value; } }
	public CONTROL_STATE controlState { get { return state; } }

	public void SetControlState(CONTROL_STATE s)
	{
		state = s;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegates += del;
	}

	/// <summary>A finger comes down on the control and stays.</summary>
	public void Press()
	{
		if (state == CONTROL_STATE.DISABLED)
			return;
		held = true;
		Send(POINTER_INFO.INPUT_EVENT.PRESS);
	}

	/// <summary>The finger lifts over the control.</summary>
	public void Release()
	{
		if (!held && state == CONTROL_STATE.DISABLED)
			return;
		held = false;
		Send(POINTER_INFO.INPUT_EVENT.RELEASE);
		Send(POINTER_INFO.INPUT_EVENT.TAP);
	}

	/// <summary>A quick tap: press, release and tap in one go.</summary>
	public void Tap()
	{
		if (state == CONTROL_STATE.DISABLED)
			return;
		Press();
		Release();
	}

	public void Update()
	{
		if (held)
			Send(POINTER_INFO.INPUT_EVENT.NO_CHANGE);
	}

	/// <summary>What the control itself does with an event, before its delegates hear of it.</summary>
	protected virtual void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
	}

	void Send(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
			UIManager.instance.FocusGameObject = gameObject;
		OnInput(evt);
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = this };
		if (inputDelegates != null)
			inputDelegates(ref ptr);
		if (evt == whenToInvoke && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			Invoke(scriptWithMethodToInvoke, methodToInvoke);
	}

	/// <summary>Calls a method with no argument by name, private ones too, as MonoBehaviour.Invoke does.</summary>
	static void Invoke(MonoBehaviour script, string method)
	{
		for (Type t = script.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null)
				continue;
			try {
				m.Invoke(script, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Debug.Log("Trying to Invoke method: " + script.GetType().Name + "." + method + " couldn't be called.");
	}
}
