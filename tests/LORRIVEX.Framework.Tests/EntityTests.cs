/*
 * Exercises EntityBase through small subclasses. The tests cover change notification and the
 * IsModified flag, and equality and hash codes keyed on RecordId and concrete type. They also
 * cover Clone and validation. Validation comes from data annotation attributes and is read through
 * the string indexer and Error.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using LORRIVEX.Framework.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Name raises the change notification from its setter. Age is a plain auto-property, yet
        /// validation still reads its Range attribute.
        /// </summary>
        private class Customer : EntityBase<int>
        {
            private string _name;

            [Required(ErrorMessage = "Name is required.")]
            public string Name
            {
                get { return this._name; }
                set
                {
                    this._name = value;
                    this.OnPropertyChanged();
                }
            }

            [Range(0, 120, ErrorMessage = "Age is out of range.")]
            public int Age { get; set; }
        }

        private class Supplier : EntityBase<int>
        {
        }

        private class Note : EntityBase<string>
        {
        }

        [Fact]
        public void ChangesMarkTheEntityModified()
        {
            var customer = new Customer();
            var changed = new List<string>();
            customer.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            customer.Name = "Ann";
            Assert.True(customer.IsModified);

            customer.IsModified = false;
            // The indexer returns an empty string, not null, for a property without a validation
            // error.
            Assert.Equal(string.Empty, customer["Name"]);
            Assert.False(customer.IsModified);
            // This is the full notification order: setting Name raises Name, then IsModified.
            // Clearing the flag raises IsModified, then IsValid.
            Assert.Equal(new[] { "Name", "IsModified", "IsModified", "IsValid" }, changed);
        }

        [Fact]
        public void EqualityAndHashFollowRecordIdAndType()
        {
            var first = new Customer { RecordId = 4, Name = "Ann" };

            // Name takes no part in equality: the same RecordId on the same type compares equal.
            Assert.Equal(first, new Customer { RecordId = 4, Name = "Bob" });
            Assert.Equal(first.GetHashCode(), new Customer { RecordId = 4 }.GetHashCode());
            Assert.NotEqual(first, new Customer { RecordId = 5, Name = "Ann" });
            // Equal RecordIds on different entity types are not equal, so the concrete type is
            // part of the comparison.
            Assert.False(first.Equals(new Supplier { RecordId = 4 }));
            // A string id of "a" differs from an unset id. Two fresh Notes, both unset, hash alike
            // and compare equal, so the set finds one.
            Assert.False(new Note { RecordId = "a" }.Equals(new Note()));
            Assert.Contains(new Note(), new HashSet<Note> { new Note() });
        }

        [Fact]
        public void CloneIsACopy()
        {
            var customer = new Customer { RecordId = 4, Name = "Ann" };

            // Clone returns object, so the result has to be cast back to the subclass.
            var clone = (Customer)customer.Clone();

            Assert.NotSame(customer, clone);
            Assert.Equal("Ann", clone.Name);
            Assert.Equal(4, clone.RecordId);
        }

        [Fact]
        public void ValidationFollowsTheDataAnnotations()
        {
            // Name is left null and Age 200 lies outside 0 to 120, so both attributes fail.
            var customer = new Customer { Age = 200 };

            Assert.False(customer.IsValid);
            Assert.Equal("Name is required.", customer["Name"]);
            Assert.Equal("Age is out of range.", customer["Age"]);
            // Error combines the messages of every failing property, so both texts appear in it.
            Assert.Contains("Name is required.", customer.Error);
            Assert.Contains("Age is out of range.", customer.Error);
            // A property name the entity lacks yields an empty string rather than an exception.
            Assert.Equal(string.Empty, customer["Unknown"]);

            customer.Name = "Ann";
            customer.Age = 30;
            Assert.True(customer.IsValid);
            Assert.Equal(string.Empty, customer.Error);
        }
    }
}
