using System;
using UnityEngine;

public class Utils
{
	/// <summary>
	/// Adds a copy of the prefab under parent at position. A zero scale keeps the prefab's own.
	/// </summary>
	public static GameObject createGO(GameObject prefab, GameObject parent, Vector3 scale, Vector3 position)
	{
		GameObject go = NGUITools.AddChild(parent, prefab);
		if (scale != Vector3.zero)
		{
			go.transform.localScale = scale;
		}
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// A world point in go's local space.
	/// </summary>
	public static Vector3 convert2Local(GameObject go, Vector3 world_position)
	{
		return go.transform.InverseTransformPoint(world_position);
	}

	public static void cleanAllChilds(GameObject parent)
	{
		for (int i = parent.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = parent.transform.GetChild(i).gameObject;
			child.transform.parent = null;
			UnityEngine.Object.Destroy(child);
		}
	}

	/// <summary>
	/// Rounds value to the nearest multiple of step.
	/// </summary>
	public static long getApproximateNumber(long value, int step)
	{
		return (long)Math.Round((double)value / step) * step;
	}

	/// <summary>
	/// Fills array with value; a null array is created with length entries first.
	/// </summary>
	public static T[] PopulateOneDimension<T>(T value, T[] array, int length)
	{
		if (array == null)
		{
			array = new T[length];
		}
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = value;
		}
		return array;
	}

	public static T[][] PopulateTwoDimension<T>(T value, T[][] array, int rows, int columns)
	{
		if (array == null)
		{
			array = new T[rows][];
			for (int i = 0; i < rows; i++)
			{
				array[i] = new T[columns];
			}
		}
		for (int i = 0; i < array.Length; i++)
		{
			PopulateOneDimension(value, array[i], 0);
		}
		return array;
	}
}
