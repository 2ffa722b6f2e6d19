using LORRIVEX.Framework.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// A class for handling External Authentication Settings
	/// </summary>
	[Serializable]
	public partial class ExternAuthSettings : AuthorizationEntityBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Occurs when the configuration of the external authentication has changed (e.g. the company changed the network or authentication settings
		/// </summary>
		public event EventHandler ConfigurationChanged;

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ExternAuthSettings"/> is used or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if used; otherwise, <c>false</c>.
		/// </value>
		public virtual bool Enabled
		{
			// Changing Enabled raises ConfigurationChanged as well as PropertyChanged, so
			// listeners can reload external authentication.
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					OnPropertyChanged("Enabled");
					OnConfigurationChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected <c>AuthenticationType</c> which determines from which server information is read.
		/// </summary>
		/// <value>
		/// The selected authentication type.
		/// </value>
		public virtual AuthenticationType SelectedAuthenticationType
		{
			get { return _remoteType; }
			set
			{
				// DomainEnabled and ContainerEnabled follow the type only when it changes, so they
				// are refreshed after the events for the type itself.
				if (_remoteType != value)
				{
					_remoteType = value;
					OnPropertyChanged("SelectedAuthenticationType");
					OnConfigurationChanged();
					// Both flags are true only for Domain; they are derived, so serializers ignore
					// them and never store them.
					DomainEnabled = _remoteType == AuthenticationType.Domain;
					ContainerEnabled = _remoteType == AuthenticationType.Domain;
				}

			}
		}

		/// <summary>
		/// The available authentication types if this Authentication and therefora this class is enabled. (Must not be Null)
		/// </summary>
		/// <value>
		/// The authentication types.
		/// </value>
		[XmlIgnore, JsonIgnore]
		public virtual List<AuthenticationType> AuthenticationTypes
		{
			get
			{
				// A new list is built on every read, so adding to the returned list changes
				// nothing.
				return new List<AuthenticationType> { AuthenticationType.Machine, AuthenticationType.Domain };
			}
		}

		/// <summary>
		/// Gets or sets the domain from which to get information (network DNS name).
		/// </summary>
		/// <value>
		/// The domain.
		/// </value>
		public virtual string Domain
		{
			get { return _domain; }
			set
			{
				if (_domain != value)
				{
					_domain = value;
					OnPropertyChanged("Domain");
					OnConfigurationChanged();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the domain setting is available.
		/// </summary>
		/// <value>
		///   <c>true</c> if domain is enabled; otherwise, <c>false</c>.
		/// </value>
		[XmlIgnore, JsonIgnore]
		public virtual bool DomainEnabled
		{
			get { return _domainEnabled; }
			private set
			{
				if (_domainEnabled != value)
				{
					_domainEnabled = value;
					OnPropertyChanged("DomainEnabled");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the container setting is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if container is enabled; otherwise, <c>false</c>.
		/// </value>
		[XmlIgnore, JsonIgnore]
		public virtual bool ContainerEnabled
		{
			get { return _containerEnabled; }
			private set
			{
				if (_containerEnabled != value)
				{
					_containerEnabled = value;
					OnPropertyChanged("ContainerEnabled");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user should prefer to the external authentication instead of the internal one if available. This only applies if the users authentication name is not in the other format (external authentication without Authorization-ID).
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is external preferred; otherwise, <c>false</c>.
		/// </value>
		public virtual bool PreferExternalAuthentication
		{
			// Unlike the other settings, this one does not raise ConfigurationChanged.
			get { return _preferExternalAuthentication; }
			set
			{
				if (_preferExternalAuthentication != value)
				{
					_preferExternalAuthentication = value;
					OnPropertyChanged("PreferExternalAuthentication");
				}
			}
		}

		/// <summary>
		/// The name of the container in which users are stored.
		/// </summary>
		/// <value>
		/// The container.
		/// </value>
		public virtual string Container
		{
			get { return _container; }
			set
			{
				if (_container != value)
				{
					_container = value;
					OnPropertyChanged("Container");
					OnConfigurationChanged();
				}
			}
		}

		#region private Members

		/// <summary>
		/// The field already holds Machine, so the default constructor's setter call sees no
		/// change; DomainEnabled and ContainerEnabled keep their false defaults and no events fire.
		/// </summary>
		private AuthenticationType _remoteType = AuthenticationType.Machine;

		private string _container = string.Empty;

		private string _domain = string.Empty;
		private bool _domainEnabled;
		private bool _containerEnabled;
		private bool _preferExternalAuthentication;
		private bool _enabled;

		#endregion private Members

		public ExternAuthSettings()
		{
			SelectedAuthenticationType = AuthenticationType.Machine;
		}

		public ExternAuthSettings(string domain, string container)
		{
			// Whitespace counts as missing here, but only the domain is checked this way; a null
			// or empty container becomes an empty string.
			if (string.IsNullOrWhiteSpace(domain))
			{
				throw new ArgumentNullException("domain");
			}
			// The change from Machine to Domain turns both Enabled flags on.
			SelectedAuthenticationType = AuthenticationType.Domain;
			Domain = domain;
			Container = string.IsNullOrEmpty(container) ? "" : container;
		}

		/// <summary>
		/// Raises the <see cref="System.EventHandler" /> event.
		/// </summary>
		protected void OnConfigurationChanged()
		{
			// Copying the delegate first keeps a handler removed on another thread from making the
			// invocation null between the check and the call.
			var temp = ConfigurationChanged;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The copy has no ConfigurationChanged subscribers, and its derived flags are rebuilt by
		/// the SelectedAuthenticationType setter.
		/// </summary>
		public ExternAuthSettings CloneForSave()
		{
			return new ExternAuthSettings
			{
				Container = Container,
				Domain = Domain,
				Enabled = Enabled,
				PreferExternalAuthentication = PreferExternalAuthentication,
				RecordId = RecordId,
				SelectedAuthenticationType = SelectedAuthenticationType
			};
		}

		#region Properties

		/// <summary>
		/// Determines which authentication type is to be used
		/// </summary>
		[Serializable]
		public enum AuthenticationType
		{
			/// <summary>
			/// Domain is member 0, so an unset value of this enum means Domain, while the field
			/// default here is Machine.
			/// </summary>
			Domain,
			Machine
		}
		#endregion Properties
	}
}
