/*
 * Per-finger touch callbacks: only the begin callback returns a bool, and the owning GameObject is
 * exposed.
 */
using UnityEngine;

public interface ITouchHandler
{
	bool FingerBegin( TouchEvent evt );
	void FingerMove( TouchEvent evt );
	void FingerEnd( TouchEvent evt );
	void FingerCancel( TouchEvent evt );
	GameObject Owner{get;} 
}
