/// <summary>
/// Static application id and download address for the gear bridge data.
/// </summary>
public class GearBridgeData 
{
	public static readonly string AppId = "YOUR_GEAR_BRIDGE_APP_ID";
	public static readonly string GearBridgeUrl = "https://assets.example/gear_bridge/prd/gear_bridge_cs.json.encrypted.zip";
}
