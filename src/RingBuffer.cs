/*
 * List-backed buffer that hands out its items in endless rotation.
 */
using System.Collections.Generic;

public class RingBuffer<T> {

    private List<T> mDataList;
    private int miIndex;

    public RingBuffer()
    {
        mDataList = new List<T>();
        miIndex = 0;
    }

    public void Clear()
    {
        mDataList.Clear();
    }

    public void Add(T Data)
    {
        mDataList.Add(Data);
    }

    public T Get()
    {
        // The index advances before reading, so three items come back as 1, 2, 0, 1; an empty list
        // throws.
        miIndex++;
        if (miIndex > (mDataList.Count - 1))
        {
            miIndex = 0;
        }
        return mDataList[miIndex];
    }
}
