/*
 * Signature for the ShutdownApplication events; it carries only plain EventArgs.
 */
using System;
namespace LORRIVEX.Framework.Updater
{
    public delegate void ShutdownApplicationEventHandler(object sender, EventArgs e);
}
