/// <summary>
/// EasySave(ES2)の補助
/// </summary>
public static class EasySaveUtility
{
	private const string RandomKeyPath = "tmp?tag=rk";
	private const int RandomKeyLength = 16;

	private static string RandomKey;

	/// <summary>
	/// 端末ごとのランダムなキー。初回に作ってES2に保存し、以後は同じものを返す
	/// </summary>
	public static string GetRandomKey()
	{
		// Only the first call in a run reads or writes ES2; later calls return the cached key.
		if (RandomKey == null)
		{
			if (ES2.Exists(RandomKeyPath))
			{
				RandomKey = ES2.Load<string>(RandomKeyPath);
			}
			else
			{
				RandomKey = GRUtil.GenarateUserID(RandomKeyLength);
				// Saved at once, so later runs load this same 16-character key.
				ES2.Save(RandomKey, RandomKeyPath);
			}
		}
		return RandomKey;
	}

	/// <summary>
	/// 保存されていればその値、なければDefaultValue
	/// </summary>
	public static T Get<T>(string Key, T DefaultValue)
	{
		return ES2.Exists(Key) ? ES2.Load<T>(Key) : DefaultValue;
	}
}
