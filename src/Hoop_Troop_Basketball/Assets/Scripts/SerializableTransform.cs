using UnityEngine;
using System;

[Serializable]
public class SerializableTransform {
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;
}
