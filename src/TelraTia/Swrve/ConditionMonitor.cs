/*
 * Watches a set of boolean conditions over time: once started, it polls the evaluators every
 * EvaluationInterval and raises Completed when all of them hold, raises TimeoutElapsed if
 * TimeoutDuration passes first, and raises Cancelled when Cancel is called. Both timers are driven
 * by UpdateTimers, which StartTimers hooks onto UpdateRunner.UpdateCallback and StopTimers
 * unhooks, so neither timer advances outside that window. Whichever outcome fires, the timers are
 * stopped before its event is raised.
 */
using System;

namespace TelraTia.Swrve
{
	public class ConditionMonitor
	{
		private Action m_Cancelled;
		private Action m_Completed;
		private Func<bool>[] m_Evaluators;
		private Action m_TimeoutElapsed;
		private float m_EvaluationInterval;
		private Timer m_EvaluationTimer = new Timer(0f, false);
		private Timer m_TimeoutTimer = new Timer(0f, false);
		/// <summary>
		/// Defaults to float.MaxValue, so a monitor started without setting TimeoutDuration gets
		/// the longest timeout a float allows.
		/// </summary>
		private float m_TimeoutDuration = float.MaxValue;

		public event Action Cancelled
		{
			add
			{
				m_Cancelled += value;
			}
			remove
			{
				m_Cancelled -= value;
			}
		}

		public event Action Completed
		{
			add
			{
				m_Completed += value;
			}
			remove
			{
				m_Completed -= value;
			}
		}

		public event Action TimeoutElapsed
		{
			add
			{
				m_TimeoutElapsed += value;
			}
			remove
			{
				m_TimeoutElapsed -= value;
			}
		}

		public float EvaluationInterval
		{
			get
			{
				return m_EvaluationInterval;
			}
			set
			{
				m_EvaluationInterval = value;
			}
		}

		public float TimeoutDuration
		{
			get
			{
				return m_TimeoutDuration;
			}
			set
			{
				m_TimeoutDuration = value;
			}
		}

		public ConditionMonitor(params Func<bool>[] evaluators)
		{
			m_Evaluators = evaluators;

			if((m_EvaluationTimer != null) == true)
			{
				m_EvaluationTimer.m_OnDone = RefreshStatus;
			}

			if((m_TimeoutTimer != null) == true)
			{
				// Assigned first and then combined, so on timeout the timers are stopped before
				// the TimeoutElapsed handlers run.
				m_TimeoutTimer.m_OnDone = StopTimers;
				m_TimeoutTimer.m_OnDone += OnTimeoutElapsed;
			}
		}

		~ConditionMonitor()
		{
			m_Cancelled = null;
			m_Completed = null;
			m_Evaluators = null;
			m_TimeoutElapsed = null;
		}

		public void Start()
		{
			StartTimers();
		}

		public void Cancel()
		{
			StopTimers();
			OnCancelled();
		}

		/// <summary>
		/// ANDs the results of every non-null evaluator; a null or empty array yields true, so
		/// Completed fires on the first check. The &amp;= operator does not short-circuit, so each
		/// evaluator still runs after one fails: true, false, true gives false after three calls.
		/// </summary>
		private bool AreConditionsSatisfied()
		{
			var result = true;

			if((m_Evaluators != null) == true)
			{
				for(var i = 0; i < m_Evaluators.Length; ++i)
				{
					var evaluator = m_Evaluators[i];

					if((evaluator != null) == true)
					{
						result &= evaluator();
					}
				}
			}

			return result;
		}

		private void OnCancelled()
		{
			if((m_Cancelled != null) == true)
			{
				m_Cancelled();
			}
		}

		private void OnConditionsSatisfied()
		{
			if((m_Completed != null) == true)
			{
				m_Completed();
			}
		}

		private void OnTimeoutElapsed()
		{
			if((m_TimeoutElapsed != null) == true)
			{
				m_TimeoutElapsed();
			}
		}

		private void RefreshStatus()
		{
			if(AreConditionsSatisfied() == true)
			{
				StopTimers();
				OnConditionsSatisfied();
			}
			else if((m_EvaluationTimer != null) == true)
			{
				// The conditions are not met yet, so the evaluation timer is rearmed for another
				// interval; this repeats until success, timeout or Cancel.
				m_EvaluationTimer.Restart();
			}
		}

		private void StartTimers()
		{
			// Removing before adding keeps a single subscription if Start is called again while
			// the monitor is already running.
			UpdateRunner.UpdateCallback -= UpdateTimers;
			UpdateRunner.UpdateCallback += UpdateTimers;

			if((m_EvaluationTimer != null) == true)
			{
				m_EvaluationTimer.Start(m_EvaluationInterval);
			}

			if((m_TimeoutTimer != null) == true)
			{
				m_TimeoutTimer.Start(m_TimeoutDuration);
			}
		}

		private void StopTimers()
		{
			UpdateRunner.UpdateCallback -= UpdateTimers;

			if((m_EvaluationTimer != null) == true)
			{
				m_EvaluationTimer.Stop();
			}

			if((m_TimeoutTimer != null) == true)
			{
				m_TimeoutTimer.Stop();
			}
		}

		private void UpdateTimers()
		{
			if((m_EvaluationTimer != null) == true)
			{
				m_EvaluationTimer.Update();
			}

			if((m_TimeoutTimer != null) == true)
			{
				m_TimeoutTimer.Update();
			}
		}
	}
}
