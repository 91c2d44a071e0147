/*
 * Posts form fields to a URL from a scene component and reports the outcome through public fields
 * and a callback. Callers add fields with AddParameter, then BeginCall files the callback under a
 * fresh id and starts the MakeCall coroutine. That coroutine posts the form, reads the reply with
 * WebServiceResultReader, sets Errored, Result and ErrorDetail, then invokes and drops the
 * callback. Fields persist across calls until Reset clears them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WebServiceCaller : MonoBehaviour
{
	private int id;
	private Dictionary<string, string> parameters;
	private Dictionary<int, CallComplete> pendingCallbacks;
	private string addressToCall;
	private CallComplete onCallComplete;

	public bool Errored;
	public string Result;
	public string ErrorDetail;

	//Delegate for calling a function on complete.
	public delegate void CallComplete();

	private static WebServiceCaller instance;
	
	public static WebServiceCaller Instance
	{
		get
		{
			// If the static instance has not been set.
			if (instance == null)
			{
				// The component found here is cached; when none exists, a message is logged and
				// null is returned.
				instance = FindObjectOfType(typeof(WebServiceCaller)) as WebServiceCaller;
			}
		
			// If there is no instance, warn that there should be one in the scene.
			if (instance == null)
			{
				DebugHelper.Log("Could not find an instance of WebServiceCaller there should be 1 in the scene");
			}
			return instance;
		}
	}

	public void BeginCall(string URL, CallComplete CallCompleteCallback)
	{
		if (pendingCallbacks == null)
		{
			pendingCallbacks = new Dictionary<int, CallComplete>();
		}
		Errored = false;
		Result = "";
		addressToCall = URL;
		// Ids run from 1 to int.MaxValue and then restart at 1, so the increment never overflows.
		if (id == int.MaxValue)
		{
			id = 0;
		}
		id++;
		pendingCallbacks.Add(id, CallCompleteCallback);
		// Unity runs the coroutine up to its first yield at once, so the current fields and
		// address go into the form before BeginCall returns.
		this.StartCoroutine("MakeCall", id);
	}

	public void AddParameter(string Key, string Value)
	{
		DebugHelper.Log(string.Format("Adding parameter {0} - {1}", Key, Value));
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		// Dictionary.Add throws on a key already present, so Reset must come before a key is added
		// again.
		parameters.Add(Key, Value);
	}

	public void Reset()
	{
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		parameters.Clear();
	}	

	//Coroutine to make the web service call
	IEnumerator MakeCall(int id)
	{
		// Post the parameters as form fields to the address
		WWWForm form = new WWWForm();
		if (parameters != null)
		{
			foreach (var theKey in parameters.Keys)
			{
				form.AddField(theKey, parameters[theKey]);
			}
		}
			
		WWW CallResult = new WWW(addressToCall, form);
		yield return CallResult;

		// Evaluate the result of the request
		if (CallResult.error != null)
		{
			Errored = true;
			Result = "Web Call Error";
			ErrorDetail = CallResult.error;
		}
		else
		{
			var resultReader = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
			resultReader.Initialize(CallResult.data);
			if (resultReader.IsOutputValid)
			{
				if (resultReader.Result)
				{
					Errored = false;
					Result = resultReader.Details;
				}
				else
				{
					Errored = true;
					Result = "Web Call Returned Fail";
					ErrorDetail = resultReader.Details;
				}
			}
			else
			{
				Errored = true;
				Result = "Unknown Result";
				ErrorDetail = CallResult.data;
			}
			Destroy(resultReader);
		}
		CallResult.Dispose();
		// A null callback is skipped. The outcome fields are shared by every call, so they show
		// whichever call finished last.
		if (pendingCallbacks[id] != null)
		{
			pendingCallbacks[id]();
		}
		pendingCallbacks.Remove(id);
	}
}
