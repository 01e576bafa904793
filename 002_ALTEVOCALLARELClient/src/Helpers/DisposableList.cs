using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// A list that disposes its items when it is disposed.
    /// </summary>
    public class DisposableList<T> : List<T>, IDisposable where T : IDisposable
    {
        public void Dispose()
        {
            foreach (var item in this)
                item?.Dispose();
        }
    }
}
