/*
 * Contract that supplies the Uri of the service to contact.
 */
using System;
namespace Norrovo.Distributor.Services
{
    interface IServiceUriProvider
    {
        Uri GetServiceUri();
    }
}
