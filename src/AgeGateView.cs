/*
 * Holds the key and action strings for an age-gate exchange, plus a three-way result enum in which
 * SUCCESS, at zero, is the default.
 */
using UnityEngine;

public static class AgeGateView{

	public const string CLOSE_ACTION_KEY = "CLOSE";
    public const string LOCATION_KEY = "LOCATION";
    public const string PARAMETER_KEY = "PARAMETER";
    public const string RESULT_KEY = "RESULT";
    public const string SUCCESS_ACTION_KEY = "SUCCESS";
    public const string VIEW_CLOSED_ACTION = "CLOSED_ACTION";

	public enum eAgeGateResult
	{
		SUCCESS, FAILED, CANCELLED
	}
}
