/*
 * Adds an overall IsValid flag to the per-property error messages of IDataErrorInfo.
 */
using System.ComponentModel;
namespace LORRIVEX.Framework.Validation
{
    public interface IValidatable : IDataErrorInfo
    {
        bool IsValid { get; }
    }


}
