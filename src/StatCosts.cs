/*
 * Holds a starting integer and a ratio, both set together by the constructor.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class StatCosts {

	public int starting = 10;
	public float gpRatio = 1.25f;

	public StatCosts(int starting, float gpRatio) {
		this.starting = starting;
		this.gpRatio = gpRatio;
	}
}
