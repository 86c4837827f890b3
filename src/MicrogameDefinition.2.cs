using System;
using UnityEngine;

/// <summary>
/// Serialized authoring data for one microgame. Runtime stats live in Microgame.
/// </summary>
[Serializable]
public class MicrogameDefinition
{
	public Microgame.Category GameCategory;

	/// <summary>
	/// An empty default keeps the serialized strings non-null.
	/// </summary>
	[SerializeField]
	private string _scenePath = string.Empty;

	[SerializeField]
	private string _unlocalizedName = string.Empty;

	[SerializeField]
	private string _instruction = string.Empty;

	public string ScenePath
	{
		get
		{
			return _scenePath;
		}
		set
		{
			_scenePath = value;
		}
	}

	public string UnlocalizedName
	{
		get
		{
			return _unlocalizedName;
		}
		set
		{
			_unlocalizedName = value;
		}
	}

	public string Instruction
	{
		get
		{
			return _instruction;
		}
		set
		{
			_instruction = value;
		}
	}
}
