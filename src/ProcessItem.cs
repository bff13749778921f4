/*
 * Records a method name, a time for invoking it, and whether it ran.
 */
using UnityEngine;

public class ProcessItem
{
	public string methodName;
	public float  invokeTime;
	public bool   isInvoked;
	public ProcessItem() {}
	public ProcessItem(string methodName, float invokeTime = 0f)
	{
		this.methodName = methodName;
		this.invokeTime = invokeTime;
	}
}
