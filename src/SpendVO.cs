/*
 * Immutable record of four integers plus Odl, which pairs ItdList[i] with AmList[i].
 */
using UniRx;
using System.Collections.Generic;

public class SpendVO
{
	public int Stp{ get; }
	public int Spa{ get; }
	public int Otd{ get; }
	public int Am{ get; }
	public List<Pair<int>> Odl{ get; }

	public SpendVO(int Stp, int Spa, int Otd, int Am, List<int> ItdList=null, List<int> AmList=null)
	{
		this.Stp = Stp;
		this.Spa = Spa;
		this.Otd = Otd;
		this.Am = Am;
		Odl = new List<Pair<int>>();

		if(ItdList == null)
		{
			return;				//Noneは渡されない
		}

		// AmList must be at least as long as ItdList, otherwise indexing throws.
		for(int i = 0; i < ItdList.Count; i++)
		{
			Odl.Add(new Pair<int>(ItdList[i],AmList[i]));
		}
	}
}
