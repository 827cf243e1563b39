using UnityEngine;

/// <summary>
/// Calls MethodName on this object Time seconds after Start, through MonoBehaviour.Invoke.
/// </summary>
public class Invoker : MonoBehaviour {

	public string MethodName;
	public float Time;

	// Use this for initialization
	void Start () {
		Invoke(MethodName, Time);
	}
}
