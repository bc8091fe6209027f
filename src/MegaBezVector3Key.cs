/*
 * A serializable holder of six Vector3 fields: a value, in and out tangents, and three
 * coefficients.
 */
using UnityEngine;

[System.Serializable]
public class MegaBezVector3Key
{
	public Vector3	val;
	public Vector3	intan;
	public Vector3	outtan;
	public Vector3	coef1;
	public Vector3	coef2;
	public Vector3	coef3;
}
