/*
 * Holds a success flag that defaults to true; IsFailed returns its negation.
 */
using UnityEngine;

public class UM_BaseResult {
	protected bool _IsSucceeded = true;


	public bool IsSucceeded {
		get {
			return _IsSucceeded;
		}
	}
	public bool IsFailed {
		get {
			return !_IsSucceeded;
		}
	}
}
