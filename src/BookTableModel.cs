using UnityEngine;

//ボールを選択したときのモデル
public class BookTableModel : CommonTableModel
{

}
