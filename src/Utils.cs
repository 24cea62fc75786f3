/*
 * Static helpers for building flag keys and parsing colors.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Util;

public class Utils
{

    public Utils()
    {
    }

    /// <summary>
    /// Joins the type's full name and the name, turns dots into underscores and drops the first
    /// segment. Game.Door with Open gives Door_Open, while Door with no namespace gives just Open.
    /// </summary>
    public static string CreateFlagKey(System.Object obj,string name){
    string key=obj.GetType().FullName;
    key += '.'+name;
    key=key.Replace('.','_');
    var array=key.Split('_');
    var list=new List<string>();
    list.AddRange(array);
    list.RemoveAt(0);
    var newArray=list.ToArray();
    string keyword=String.Join("_",newArray);
    Debug.Log("<color=red> CreateFlagKey ---------> </color>"+keyword);
    return keyword;
  }

  public static string CreateFlagKeyWithString(string name,string str){
    str += '_'+name;
    return str;
  }

  /// <summary>
  /// Needs six hex digits with no leading sign: FF8000 gives (1, 0.502, 0).
  /// </summary>
  public static Color CreateColorByString(string str){
      string strR=str.Substring(0,2);
      string strG=str.Substring(2,2);
      string strB=str.Substring(4,2);

      int r = System.Convert.ToInt32(strR,16);
      int g = System.Convert.ToInt32(strG,16);
      int b = System.Convert.ToInt32(strB,16);

      float R = r/255f;
      float G = g/255f;
      float B = b/255f;
      return new Color(R,G,B);
  }

}
