/// <summary>
/// OPTIOPNS 参照してください
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
