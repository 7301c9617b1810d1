/// <summary>
/// The jack-in-the-box: turning its crank plays its tune (ToysMusicPlayer), and when the tune ends
/// the jack pops out, which fulfils the play condition. The toy's observers hear the crank too.
/// </summary>
public class JackInTheBoxBehaviour : ToyBehaviour
{
	public CrankingBehaviour m_Crank;
	public ToysMusicPlayer m_MusicPlayer;
	public UnityEngine.GameObject m_Jack;

	protected override void Start()
	{
		base.Start();
		m_Jack.SetActive(false);
		m_Crank.RegisterObserver(m_MusicPlayer);
		m_Crank.RegisterObserver(this);
		m_MusicPlayer.OnMusicFinishedPlayingEvent += OnMusicFinishedPlaying;
	}

	public override void RegisterToyObserver(IObserver observer)
	{
		base.RegisterToyObserver(observer);
		m_Crank.RegisterObserver(observer);
	}

	public override void UnregisterToyObserver(IObserver observer)
	{
		base.UnregisterToyObserver(observer);
		m_Crank.UnregisterObserver(observer);
	}

	/// <summary>
	/// Turning the crank closes the box and ends the hint.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (args is CrankingBehaviour.eStates && (CrankingBehaviour.eStates)args == CrankingBehaviour.eStates.MOVING_CLOCKWISE)
		{
			m_Jack.SetActive(false);
			StopHint();
		}
	}

	/// <summary>
	/// The tune can be cranked again from its start.
	/// </summary>
	public override void ResetPlayCondition()
	{
		base.ResetPlayCondition();
		m_MusicPlayer.Reset();
	}

	private void OnMusicFinishedPlaying()
	{
		m_Jack.SetActive(true);
		UpdatePlayCondition();
	}
}
