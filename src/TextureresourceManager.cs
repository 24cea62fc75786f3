/*
 * Fixed pool of Max textures, reused in least-recently-used order, for images loaded from
 * Resources. The list runs from least to most recently used. Load and Mark move a texture to the
 * end, and a miss in Load overwrites the texture at the front. OnEnable creates the pool and
 * OnDisable destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureresourceManager:SingletonMonoBehaviour<TextureresourceManager>
{
    /// <summary>
    /// テクスチャ保存最大数
    /// </summary>
    public int Max=5;

    /// <summary>
    /// マーク用リスト
    /// </summary>
    List<Texture2D> m_textureList=new List<Texture2D>();

    /// <summary>
    /// マーク処理
    /// </summary>
    /// <param name="textureName">テクスチャ名</param>
    public void Mark(string textureName)
    {
        Texture2D texture2d=m_textureList.Find(delegate(Texture2D item)
        {
            return item.name == textureName;
        });

        if(texture2d != null)
        {
            m_textureList.Remove(texture2d);
            m_textureList.Add(texture2d);
        }
    }

    /// <summary>
    /// テクスチャ取得
    /// </summary>
    /// <param name="textureName">テクスチャ名</param>
    /// <returns></returns>
    public Texture Load(string textureName)
    {
        Debug.Log("Load >> "+textureName);
        //Texture2Dの読み込み
        Texture2D texture2d=m_textureList.Find(delegate(Texture2D item)
        {
            return item.name == textureName;
        });

        if(texture2d == null)
        {
            // A reused texture is changed in place, so anything still showing it switches to the
            // new image. Max must be at least 1 and the resource must exist. Example with Max 5
            // after loading A to E: loading F overwrites A, then marking B makes the next miss
            // overwrite C.
            texture2d=m_textureList[0];
            //画像テクスチャ取得
            TextAsset file=Resources.Load<TextAsset>("NovelImage/" + textureName);
            //テクスチャ反映
            texture2d.LoadImage(file.bytes);
            //テクスチャ名反映
            texture2d.name = textureName;

            Resources.UnloadAsset(file);
        }

        //新しいのに変更のためリストの後に追加する
        m_textureList.Remove(texture2d);
        m_textureList.Add(texture2d);

        return texture2d;
    }

    //スクリプト開始直後に呼ばれます
    void Awake()
    {
        //シーンにひとつだけ存在させれるオブジェクトにする
        if(this != SingletonMonoBehaviour<TextureresourceManager>.Instance)
        {
            Destroy(this);
            return;
        }
    }

    //オブジェクトが有効になれば呼ばれます
    void OnEnable()
    {
        //テクスチャの生成
        for(int i=0;i < Max;++i)
        {
            Texture2D texture2d=new Texture2D(1,1,TextureFormat.ARGB32,false);
            texture2d.Apply(false,true);

            m_textureList.Add(texture2d);
        }
    }

    //オブジェクトが無効の時に呼ばれます
    void OnDisable()
    {
        foreach(Texture2D texture2d in m_textureList)
        {
            //テクスチャ削除
            Destroy(texture2d);
        }

        m_textureList.Clear();
    }
}
