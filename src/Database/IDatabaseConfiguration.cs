namespace LORRIVEX.Framework.Database
{
    /// <summary>
    /// This class defines configuration capabilities for a specific database
    /// </summary>
    public interface IDatabaseConfiguration
    {
        /// <summary>
        /// Database Name
        /// </summary>
        string DatabaseName { get; set; }

        /// <summary>
        /// Database Location
        /// </summary>
        string Location { get; set; }

        /// <summary>
        /// Username credential for the database
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Password credential for the database
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Configures if the database will be accessed via username/password
        /// </summary>
        bool UseCredentials { get; set; }

        /// <summary>
        /// Return the full connection string
        /// </summary>
        /// <returns></returns>
        string GetConnectionString();
    }
}
