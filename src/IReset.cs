/*
 * Declares one parameterless Reset method for implementing types.
 */
using UnityEngine;

public interface IReset
{
	void Reset();
}
