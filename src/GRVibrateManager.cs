/// <summary>
/// 振動の管理（実際の振動はVibratorFactoryが返すIVibrateに任せる）
/// </summary>
public class GRVibrateManager : SingletonMonoBehaviour<GRVibrateManager>
{
	private IVibrate Vibrator;

	protected override void Awake()
	{
		base.Awake();
		Vibrator = VibratorFactory.GetVibrator();
	}

	public void Vibrate(VibrateType Type)
	{
		// The call goes straight to the vibrator chosen in Awake, so Awake must have run first.
		Vibrator.Vibrate(Type);
	}

	private void OnDestroy()
	{
		if (Vibrator != null)
		{
			Vibrator.Release();
		}
	}
}
