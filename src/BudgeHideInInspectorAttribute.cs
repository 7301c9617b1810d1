/*
 * Declares an empty Unity property attribute carrying no data or behavior.
 */
using UnityEngine;

public class BudgeHideInInspectorAttribute : PropertyAttribute {

}
