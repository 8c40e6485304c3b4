/*
 * Defines a custom configuration section with two child elements: Services, which holds a base
 * directory and a config file path, and Web, which holds a base directory, a virtual directory and
 * a port. Each property reads and writes the element's indexer by attribute name, so the string
 * key must match the name in its ConfigurationProperty attribute. Properties marked IsRequired
 * make System.Configuration report an error when that attribute is absent from a present element.
 */
using System.Configuration;

namespace Norrovo.Distributor.Host.Config
{
    public class DistributorHostConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Same string as HostInstaller.HostNamespace, which is also used as the service name.
        /// </summary>
        public const string SectionName = "Norrovo.Distributor.Host";
        [ConfigurationProperty("Services")]
        public ServicesElement Services
        {
            get
            {
                return (ServicesElement)this["Services"];
            }
            set
            {
                this["Services"] = value;
            }
        }

        [ConfigurationProperty("Web")]
        public WebElement Web
        {
            get
            {
                return (WebElement)this["Web"];
            }
            set
            {
                this["Web"] = value;
            }
        }
    }


    public class ServicesElement : ConfigurationElement
    {
        [ConfigurationProperty("BaseDir", IsRequired = true)]
        public string BaseDir
        {
            get
            {
                return (string)this["BaseDir"];
            }
            set
            {
                this["BaseDir"] = value;
            }
        }

 
        [ConfigurationProperty("ConfigFile", IsRequired = true)]
        public string ConfigFile
        {
            get
            {
                return (string)this["ConfigFile"];
            }
            set
            {
                this["ConfigFile"] = value;
            }
        }
    }
    public class WebElement : ConfigurationElement
    {
        [ConfigurationProperty("BaseDir", IsRequired = true)]
        public string BaseDir
        {
            get
            {
                return (string)this["BaseDir"];
            }
            set
            {
                this["BaseDir"] = value;
            }
        }

        /// <summary>
        /// The XML attribute is spelled VDir while the property is Vdir; the indexer key must keep
        /// the attribute's spelling.
        /// </summary>
        [ConfigurationProperty("VDir", IsRequired = true)]
        public string Vdir
        {
            get
            {
                return (string)this["VDir"];
            }
            set
            {
                this["VDir"] = value;
            }
        }

        [ConfigurationProperty("Port", IsRequired = true)]
        [IntegerValidator()]
        public int Port
        {
            get
            {
                return (int)this["Port"];
            }
            set
            {
                this["Port"] = value;
            }
        }
    }
}
