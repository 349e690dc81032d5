using UnityEngine;
using System;


//this is not a monobehaviour because it must be easily instantiatable and not attached to a gameobject

internal class NetworkHandler
{

	private string name;
	private Action<string> handler;
	private bool persists;

	//constructor
	public NetworkHandler(string name, Action<string> handler, bool persists=false)
	{
		this.name = name;
		this.handler = handler;
		this.persists = persists;
	}

	//name of the handler
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	//the handler function - when triggered we perform the function this actiona point ot
	public Action<string> Handler
	{
		get
		{
			return handler;
		}
		set
		{
			handler = value;
		}
	}

	//bool to see if this handler will be removed after the event
	public bool Persists
	{
		get
		{
			return persists;
		}
		set
		{
			persists = value;
		}
	}
}
