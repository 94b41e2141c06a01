// Plain stand-in for PlayMaker's named FSM variables (NamedVariable, FsmGameObject, FsmInt, FsmFloat,
// FsmVector3, FsmVariables): each kind is a list of named values, kept with the FSM (and copied with it by
// Instantiate). GetFsm* returns the variable of that name, adding it on first ask; FindFsm* returns null
// when there is none.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public abstract class NamedVariable
	{
		[SerializeField] string name;

		public string Name { get { return name; } set { name = value; } }
	}

	[Serializable]
	public class FsmGameObject : NamedVariable
	{
		[SerializeField] GameObject value;

		public GameObject Value { get { return value; } set { this.value = value; } }
	}

	[Serializable]
	public class FsmInt : NamedVariable
	{
		[SerializeField] int value;

		public int Value { get { return value; } set { this.value = value; } }
	}

	[Serializable]
	public class FsmFloat : NamedVariable
	{
		[SerializeField] float value;

		public float Value { get { return value; } set { this.value = value; } }
	}

	[Serializable]
	public class FsmVector3 : NamedVariable
	{
		[SerializeField] Vector3 value;

		public Vector3 Value { get { return value; } set { this.value = value; } }
	}

	[Serializable]
	public class FsmVariables
	{
		[SerializeField] List<FsmGameObject> gameObjectVariables = new List<FsmGameObject>();
		[SerializeField] List<FsmInt> intVariables = new List<FsmInt>();
		[SerializeField] List<FsmFloat> floatVariables = new List<FsmFloat>();
		[SerializeField] List<FsmVector3> vector3Variables = new List<FsmVector3>();

		public FsmGameObject FindFsmGameObject(string name) { return find(gameObjectVariables, name); }

		public FsmGameObject GetFsmGameObject(string name) { return get(gameObjectVariables, name); }

		public FsmInt GetFsmInt(string name) { return get(intVariables, name); }

		public FsmFloat GetFsmFloat(string name) { return get(floatVariables, name); }

		public FsmVector3 GetFsmVector3(string name) { return get(vector3Variables, name); }

		static T find<T>(List<T> list, string name) where T : NamedVariable
		{
			foreach (T variable in list)
			{
				if (variable.Name == name) return variable;
			}
			return null;
		}

		static T get<T>(List<T> list, string name) where T : NamedVariable, new()
		{
			T variable = find(list, name);
			if (variable == null)
			{
				variable = new T();
				variable.Name = name;
				list.Add(variable);
			}
			return variable;
		}
	}
}
