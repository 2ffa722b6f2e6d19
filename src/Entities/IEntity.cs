/*
 * Base contract for persisted entities: a typed record key and a modified flag, plus change
 * notification, cloning and validation.
 */
using System;
using System.ComponentModel;
using LORRIVEX.Framework.Validation;
namespace LORRIVEX.Framework.Entities
{
    public interface IEntity<TKey> : INotifyPropertyChanged, ICloneable, IValidatable
    {
        TKey RecordId { get; set; }
        bool IsModified { get; set; }
    }
}
