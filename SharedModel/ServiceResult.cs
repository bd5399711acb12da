using System.Collections.Generic;

namespace Valratra.Meldavo.SharedModel
{
    /// <summary>
    /// The answer of a CRM API call: IsSuccess, or the Errors that stopped it.
    /// </summary>
    public class ServiceResult
    {
        public bool IsSuccess { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
    }

    public class ServiceResult<T> : ServiceResult
    {
        public T Value { get; set; }
    }

    public class ServiceListResult<T> : ServiceResult
    {
        public List<T> Items { get; set; } = new List<T>();
    }
}
