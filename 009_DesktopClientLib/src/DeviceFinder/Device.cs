/*
 * Holds the descriptive data of one discovered device as plain get/set properties. Every field
 * starts null and is filled by finders such as BtDeviceFinder, which sets the address-based Uuid
 * and Uri, the name, the model and the type.
 */
namespace DesktopClientLib.DeviceFinder
{
	using System;

	public class Device: IDevice
	{
		private string uuid = null;
		private string uri = null;
		private string friendlyName = null;
		private string manufacturer = null;
		private string modelDescription = null;
		private string modelName = null;
		private string modelNumber = null;
		private string serialNumber = null;
		private string iconUrl = null;
		private string product = null;
		private string brand = null;
		/// <summary>
		/// Not initialized, so it holds the DeviceType default until Type is set.
		/// </summary>
		private DeviceType type;
		
		/// <summary>
		/// Internal, so Device objects can only be created inside this assembly, with every
		/// property set afterwards.
		/// </summary>
		internal Device ()
		{
		}
		
		public String Uri {
			get {
				return this.uri;
			}
			set {
				uri = value;
			}
		}
		
		public DeviceType Type {
			get {
				return this.type;
			}
			set {
				type = value;
			}
		}

        public String Uuid
		{
			get {
				return this.uuid;
			}
			set {
				this.uuid = value;
			}
		}

        public String FriendlyName
		{
			get {
				return this.friendlyName;
			}
			set {
				this.friendlyName = value;
			}
		}

        public String Manufacturer
		{
			get {
				return this.manufacturer;
			}
			set {
				this.manufacturer = value;
			}
		}

        public String ModelDescription
		{
			get {
				return this.modelDescription;
			}
			set {
				this.modelDescription = value;
			}
		}

        public String ModelName
		{
			get {
				return this.modelName;
			}
			set {
				this.modelName = value;
			}
		}

        public String ModelNumber
		{
			get {
				return this.modelNumber;
			}
			set {
				this.modelNumber = value;
			}
		}

        public String SerialNumber
		{
			get {
				return this.serialNumber;
			}
			set {
				this.serialNumber = value;
			}
		}

        public String IconUrl
		{
			get {
				return this.iconUrl;
			}
			set {
				this.iconUrl = value;
			}
		}
		
        /// <summary>
        /// Reads and writes the product field.
        /// </summary>
        public String Producet
		{
			get {
				return this.product;
			}
			set {
				this.product = value;
			}
		}
		
        public String Brand
		{
			get {
				return this.brand;
			}
			set {
				this.brand = value;
			}
		}
		
        /// <summary>
        /// Unlike the other properties, it has no explicit backing field.
        /// </summary>
        public String OSVersion {get;set;}
	}
}
