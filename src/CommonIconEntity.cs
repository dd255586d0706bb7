/// <summary>
/// Master base for name and icon lookup tables.
/// </summary>
public class CommonIconEntity : GREntityMaster
{
	/// <summary>
	/// Gets or sets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public int Id;

	/// <summary>
	/// Gets or sets the key.
	/// </summary>
	/// <value>The key.</value>
	public string Key;

	/// <summary>
	/// Gets or sets the name.
	/// </summary>
	/// <value>The name.</value>
	public string Name;

	/// <summary>
	/// アイコン画像.
	/// </summary>
	public string Icon;
}
