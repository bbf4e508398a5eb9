/*
 * Adds a list of typed items to the status kept by ResultWithoutData. Each setter returns this, so
 * calls can be chained.
 */
using System.Collections.Generic;

namespace TaldaLor.CityInterfaceAgent
{
    public class ResultData<T> : ResultWithoutData
    {
        public List<T> dataList = new List<T>();

        public T getSingleData()
        {
            // Throws ArgumentOutOfRangeException when no item was added.
            return dataList[0];
        }

        /// <summary>
        /// `new` hides the base method, so chained calls keep the ResultData&lt;T&gt; type.
        /// </summary>
        public new ResultData<T> failed(string msg)
        {
            base.failed(msg);
            return this;
        }

        public new ResultData<T> success(string msg)
        {
            base.success(msg);
            return this;
        }

        public ResultData<T> failed(string msg, T t)
        {
            base.failed(msg);
            dataList.Add(t);
            return this;
        }

        public ResultData<T> success(string msg, T t)
        {
            base.success(msg);
            dataList.Add(t);
            return this;
        }
    }
}
