/*
 * Applies a sorting layer name and order to every Renderer on this GameObject, in the editor as
 * well. Awake and OnValidate push the serialized values through the property setters, so an
 * inspector change shows at once. Setting LayerName or OrderInLayer from script updates the
 * renderers the same way.
 */
using UnityEngine;

// スクリプト上でより簡単にしたい場合は
// 持たせたいものにこのスクリプトをアタッチする
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer:MonoBehaviour
{
  [SortingLayerAttribute]
  [SerializeField]
  string layerName = "Default";
  [SerializeField]
  int orderInLayer = 0;


  Renderer _renderer;

  void Awake()
  {
    LayerName = layerName;
    OrderInLayer = orderInLayer;
  }

  void OnValidate()
  {
    LayerName = layerName;
    OrderInLayer = orderInLayer;
  }

  public string LayerName
  {
    get { return layerName; }
    set
    {
      layerName = value;
      foreach(var renderer in GetComponents<Renderer>())
      {
        renderer.sortingLayerName = layerName;
      }
    }
  }

  public int OrderInLayer
  {
    get { return orderInLayer; }
    set
    {
      orderInLayer = value;
      foreach(var renderer in GetComponents<Renderer>())
      {
        renderer.sortingOrder = orderInLayer;
      }
    }
  }
}

// インスペクタ上にsortingLayerを設定する欄を作成する
class SortingLayerAttribute:PropertyAttribute { }
