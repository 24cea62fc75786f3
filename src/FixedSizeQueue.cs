/*
 * Queue capped at size items (20 by default) that drops and returns the oldest item when full.
 * Items are kept in the inner queue, not the inherited one, so read them with GetArray.
 */
using System;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class FixedSizeQueue<T>: Queue<T>
{
    Queue<T> queue;
    int size=20;
    public FixedSizeQueue(){
      queue=new Queue<T>();
    }
    public FixedSizeQueue(int size){
      queue=new Queue<T>();
      this.size=size;
    }
    /// <summary>
    /// 末尾に要素を追加する。
    /// 容量を超えた場合は、先頭の要素を返す。
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public new T Enqueue(T obj)
    {

        T retObj = default(T);

        // 容量を超えていたら、先頭の要素を削除し戻り値として返す。
        if (queue.Count >= size)
        {
          UnityEngine.Debug.Log("queue.Count >>>"+queue.Count);
            // Example: with size 3 holding a,b,c, enqueuing d returns a and leaves b,c,d.
            retObj = queue.Dequeue();
        }

        queue.Enqueue(obj);

        return retObj;
    }

    public T[] GetArray(){
        return queue.ToArray();
    }
}
