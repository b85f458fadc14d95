using UnityEngine;
/***********************************************************************
 * 指定したオブジェクトをインベントリ使用中は非表示にするスクリプト
 * このスクリプトを非表示オブジェクトを管理する母体としたいOBJに付加
 * 付加時に非表示にするOBJをインスペクタから登録
 ***********************************************************************/
public class InventoryForLocalMap : MonoBehaviour
{
   /// <summary>
   /// 非アクティブにするコンポーネントたちの記録庫
   /// </summary>
   public GameObject[] inactivateList;

   /// <summary>
   /// adventure用に再利用
   /// </summary>
   public bool usedForAdventureUI = false;

}
