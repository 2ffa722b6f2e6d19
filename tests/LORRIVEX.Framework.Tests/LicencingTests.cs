/*
 * Tests LicencingManager as a pass-through to ILicencingService. The service double logs each
 * member call and returns refusing values. That lets the test check that each manager member
 * reaches the matching service member once, in order, with the service's result returned
 * unchanged. Other tests check that a null service is rejected and that service events arrive with
 * the service as sender. The last test checks the HelpLink text APIException builds from its
 * message and code.
 */
using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Licencing;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class LicencingTests
    {
        /// <summary>
        /// Test double standing in for a licence server: it records each call and always refuses,
        /// so no licence is ever valid.
        /// </summary>
        private class RefusingLicencingService : ILicencingService
        {
            /// <summary>
            /// An entry is the member name, sometimes followed by one argument. That argument keeps
            /// the two CheckLicence overloads apart in the log.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public event LicencingEventEventHandler LicencingEvent;

            /// <summary>
            /// Lets a test fire the service event directly. With no subscribers, the
            /// null-conditional call does nothing.
            /// </summary>
            public void Raise(LicencingEventArgs e) => this.LicencingEvent?.Invoke(this, e);
            /// <summary>
            /// Logs the name, then returns the given result unchanged. Void members pass 0 and
            /// discard it, so every member stays a single expression.
            /// </summary>
            private T Call<T>(string name, T result)
            {
                this.Calls.Add(name);
                return result;
            }

            public string HardwareId => this.Call("HardwareId", "HW");
            public string[] HardwareIDsOfAllDrives => this.Call("HardwareIDsOfAllDrives", new[] { "HW" });
            public string BaseLicenceKey => this.Call("BaseLicenceKey", "");
            public void ResetRuntimeDllCache() => this.Call("ResetRuntimeDllCache", 0);
            public string[] GetLicences() => this.Call("GetLicences", new string[0]);
            public string[] GetActivations() => this.Call("GetActivations", new string[0]);
            public bool AddLicence(string licenceCode) => this.Call("AddLicence " + licenceCode, false);
            /// <summary>
            /// Only the hardware id is logged; the licence and activation codes are not.
            /// </summary>
            public bool AddActivationCode(string licenceCode, string hardwareId, string activationCode) => this.Call("AddActivationCode " + hardwareId, false);
            public string CheckLicence(int functionId) => this.Call("CheckLicence " + functionId, "");
            /// <summary>
            /// This overload logs parameterId, not functionId, so "CheckLicence 1" in the expected
            /// log comes from this call.
            /// </summary>
            public string CheckLicence(int functionId, int parameterId) => this.Call("CheckLicence " + parameterId, "");
            public DateTime GetRuntimeDate(RuntimeDate dateType) => this.Call("GetRuntimeDate " + dateType, DateTime.MinValue);
            public bool SetRuntimeDate(RuntimeDate dateType, DateTime date) => this.Call("SetRuntimeDate " + dateType, false);
            public ProductStatus CheckProductStatus() => this.Call("CheckProductStatus", ProductStatus.LicenceExpired);
            public List<LicenceEntry> GetLicenceEntries() => this.Call("GetLicenceEntries", new List<LicenceEntry>());
            public void AddLicenceKeysFromString(string licenceKeys) => this.Call("AddLicenceKeysFromString", 0);
            public int AddLicenceKeysFromFile(string filePath) => this.Call("AddLicenceKeysFromFile", 0);
            public void ReloadLicence() => this.Call("ReloadLicence", 0);
            public void ActivateLicence(string activationCode) => this.Call("ActivateLicence", 0);

            public void GetProductStatus(out int value, out int maxValue, out LicenceState licenceState, out string additionalData, out string maxValueLabel)
            {
                this.Call("GetProductStatus", 0);
                // Every out parameter must be assigned before the method returns; all of them get
                // refusing or empty values.
                value = maxValue = 0;
                licenceState = LicenceState.LicenceExpired;
                additionalData = maxValueLabel = "";
            }
        }

        [Fact]
        public void ManagerForwardsEveryCallToTheService()
        {
            var service = new RefusingLicencingService();
            var manager = new LicencingManager(service);
            int value, maxValue;
            LicenceState state;
            string data, label;

            Assert.Equal("HW", manager.HardwareId);
            Assert.Equal(new[] { "HW" }, manager.HardwareIDsOfAllDrives);
            Assert.Equal("", manager.BaseLicenceKey);
            manager.ResetRuntimeDllCache();
            Assert.Empty(manager.GetLicences());
            Assert.Empty(manager.GetActivations());
            Assert.False(manager.AddLicence("KEY"));
            // "HW2" is the argument the log records, which shows that the hardware id reached the
            // service.
            Assert.False(manager.AddActivationCode("KEY", "HW2", "ACT"));
            Assert.Equal("", manager.CheckLicence(7));
            Assert.Equal("", manager.CheckLicence(7, 1));
            Assert.Equal(DateTime.MinValue, manager.GetRuntimeDate(RuntimeDate.LastRun));
            // The double ignores the date, so DateTime.Now has no effect on the result.
            Assert.False(manager.SetRuntimeDate(RuntimeDate.Licencing, DateTime.Now));
            Assert.Equal(ProductStatus.LicenceExpired, manager.CheckProductStatus());
            manager.GetProductStatus(out value, out maxValue, out state, out data, out label);
            Assert.Equal(LicenceState.LicenceExpired, state);
            Assert.Empty(manager.GetLicenceEntries());
            manager.AddLicenceKeysFromString("KEY");
            Assert.Equal(0, manager.AddLicenceKeysFromFile("keys.txt"));
            manager.ReloadLicence();
            manager.ActivateLicence("ACT");

            // The list follows the call order above. A skipped, repeated or misrouted call would
            // change this list and fail the test.
            Assert.Equal(new[] { "HardwareId", "HardwareIDsOfAllDrives", "BaseLicenceKey", "ResetRuntimeDllCache", "GetLicences", "GetActivations",
                "AddLicence KEY", "AddActivationCode HW2", "CheckLicence 7", "CheckLicence 1", "GetRuntimeDate LastRun", "SetRuntimeDate Licencing",
                "CheckProductStatus", "GetProductStatus", "GetLicenceEntries", "AddLicenceKeysFromString", "AddLicenceKeysFromFile", "ReloadLicence", "ActivateLicence" }, service.Calls);
        }

        [Fact]
        public void ManagerNeedsAServiceAndRelaysItsEvents()
        {
            // The constructor rejects a null service before anything else.
            Assert.Throws<ArgumentNullException>(() => new LicencingManager(null));

            var service = new RefusingLicencingService();
            var manager = new LicencingManager(service);
            object sender = null;
            LicencingEventArgs received = null;
            manager.LicencingEvent += (s, e) => { sender = s; received = e; };
            var args = new LicencingEventArgs(LicencingEventArgs.LicencingAction.AddLicenceCodeInvalid, "KEY");

            service.Raise(args);

            // The sender is the service itself, not the manager, so the manager forwards the
            // original sender and arguments.
            Assert.Same(service, sender);
            Assert.Same(args, received);
        }

        [Fact]
        public void ApiExceptionPutsMessageAndCodeIntoHelpLink()
        {
            // HelpLink is the message followed by the numeric code in parentheses; 3 gives "Failed
            // (3)".
            Assert.Equal("Failed (3)", new APIException((LicenceErrorCode)3, "Failed").HelpLink);
            // The constructor that takes an inner exception builds HelpLink the same way.
            Assert.Equal("Failed (4)", new APIException((LicenceErrorCode)4, "Failed", new Exception()).HelpLink);
        }
    }
}
