using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LORRIVEX.Framework.Validation;

namespace LORRIVEX.Framework.Entities
{
    /// <summary>
    /// Equality and hashing use only RecordId, so two distinct unsaved entities with a default id
    /// compare equal.
    /// </summary>
    [Serializable]
    public class EntityBase<T> : Validatable, IEntity<T>
    {
        #region T RecordId { get; set; }

        /// <summary>
        /// Gets or sets the RecordId.
        /// </summary>
        /// <value>
        /// it's the unique identifier.
        /// </value>
        public virtual T RecordId { get; set; }

        #endregion
        
        #region public bool IsModified { get; set; }

        private bool _isModified;
        /// <summary>
        /// Gets or sets the IsModified.
        /// </summary>
        /// <value>
        /// Flag showing whether the entity has been modified in some way since last
        /// it's retrieval from the database.
        /// </value>
        [Browsable(false)]
        public virtual bool IsModified
        {
            get { return _isModified; }
            set 
            {
                // The notification goes out even when the value does not change.
                _isModified = value;
                // Passing false stops this notification from setting IsModified again, which would
                // otherwise recurse.
                this.OnPropertyChanged(false, "IsModified");
            }
        }
        #endregion

        #region IDataErrorInfo

        public override string this[string columnName]
        {
            get
            {
                var message = this.GetError(columnName);
                //IsValid might have been changed
                this.OnPropertyChanged(false, "IsValid"); 
                return message;
            }
        }
        #endregion

        #region void OnPropertyChanged(string name)
        /// <summary>
        /// Notifies registered observers that the model has changed.
        /// </summary>
        /// <param name="propertyName">The property that has been changed.</param>
        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            OnPropertyChanged(true, propertyName);
        }
        /// <summary>
        /// Notifies registered observers that the model has changed.
        /// </summary>
        /// <param name="propertyName">The property that has been changed.</param>
        /// <param name="causesDataModification">Set to false if the notification must not effect the IsModified property (i.e. "IsValid").</param>
        protected void OnPropertyChanged(bool causesDataModification, [CallerMemberName]string propertyName = null)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            // Only data-changing notifications set IsModified, and the IsModified name is excluded
            // to avoid a self-triggered loop.
            if (propertyName != "IsModified" && causesDataModification)
            {
                IsModified = true;
            }
        }

        /// <summary>
        /// Raised when a model object has changed.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code based on the RecordId for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // A null RecordId hashes to 0; the hash changes when the id is assigned, so do not
            // keep unsaved entities in hash sets.
            return this.RecordId == null ? 0 : this.RecordId.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="EntityBase{T}" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // An exact runtime type match is required, so a subclass instance never equals a base
            // instance with the same id.
            if (obj == null || !obj.GetType().Equals(this.GetType()))
                return false;

            return object.Equals(((EntityBase<T>)obj).RecordId, this.RecordId);
        }

        #region virtual object Clone()

        /// <summary>
        /// Returns a clone of this instance.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // This is a shallow copy, so references and PropertyChanged subscribers are shared
            // with the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
