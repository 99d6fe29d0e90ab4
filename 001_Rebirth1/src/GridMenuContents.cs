using UnityEngine;

/// <summary>
/// 基本的なメニュー
/// </summary>
public class GridMenuContents : MenuContents
{

}
