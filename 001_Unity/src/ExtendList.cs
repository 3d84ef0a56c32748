using System.Collections.Generic;

/// <summary>
/// A List whose ToArray is a property, giving a snapshot copy to iterate while the list changes.
/// </summary>
public class ExtendList<T> : List<T>
{
    public new T[] ToArray {
        get {
            return base.ToArray();
        }
    }
}
