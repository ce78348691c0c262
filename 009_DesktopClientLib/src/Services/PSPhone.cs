namespace DesktopClientLib.Services
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
	public class PSPhone : object, System.ComponentModel.INotifyPropertyChanged {
		
		private System.Nullable<int> iTypeField;
		
		private bool iTypeFieldSpecified;
		
		private string sLabelField;
		
		private string sNumberField;
		
		private System.Nullable<long> _IDField;
		
		private bool _IDFieldSpecified;
		
		private System.Nullable<int> iDataVersionField;
		
		private bool iDataVersionFieldSpecified;
		
		private System.Nullable<int> iIsPrimaryField;
		
		private bool iIsPrimaryFieldSpecified;
		
		private System.Nullable<int> iIsSuperPrimaryField;
		
		private bool iIsSuperPrimaryFieldSpecified;
		
		private System.Nullable<long> lRawContactIdField;
		
		private bool lRawContactIdFieldSpecified;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> iType {
			get {
				return this.iTypeField;
			}
			set {
				this.iTypeField = value;
				this.RaisePropertyChanged("iType");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool iTypeSpecified {
			get {
				return this.iTypeFieldSpecified;
			}
			set {
				this.iTypeFieldSpecified = value;
				this.RaisePropertyChanged("iTypeSpecified");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string sLabel {
			get {
				return this.sLabelField;
			}
			set {
				this.sLabelField = value;
				this.RaisePropertyChanged("sLabel");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string sNumber {
			get {
				return this.sNumberField;
			}
			set {
				this.sNumberField = value;
				this.RaisePropertyChanged("sNumber");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<long> _ID {
			get {
				return this._IDField;
			}
			set {
				this._IDField = value;
				this.RaisePropertyChanged("_ID");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool _IDSpecified {
			get {
				return this._IDFieldSpecified;
			}
			set {
				this._IDFieldSpecified = value;
				this.RaisePropertyChanged("_IDSpecified");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> iDataVersion {
			get {
				return this.iDataVersionField;
			}
			set {
				this.iDataVersionField = value;
				this.RaisePropertyChanged("iDataVersion");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool iDataVersionSpecified {
			get {
				return this.iDataVersionFieldSpecified;
			}
			set {
				this.iDataVersionFieldSpecified = value;
				this.RaisePropertyChanged("iDataVersionSpecified");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> iIsPrimary
		{
			get
			{
				return this.iIsPrimaryField;
			}
			set
			{
				this.iIsPrimaryField = value;
				this.RaisePropertyChanged("iIsPrimary");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool iIsPrimarySpecified
		{
			get
			{
				return this.iIsPrimaryFieldSpecified;
			}
			set
			{
				this.iIsPrimaryFieldSpecified = value;
				this.RaisePropertyChanged("iIsPrimarySpecified");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> iIsSuperPrimary
		{
			get
			{
				return this.iIsSuperPrimaryField;
			}
			set
			{
				this.iIsSuperPrimaryField = value;
				this.RaisePropertyChanged("iIsSuperPrimary");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool iIsSuperPrimarySpecified
		{
			get
			{
				return this.iIsSuperPrimaryFieldSpecified;
			}
			set
			{
				this.iIsSuperPrimaryFieldSpecified = value;
				this.RaisePropertyChanged("iIsSuperPrimarySpecified");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<long> lRawContactId
		{
			get
			{
				return this.lRawContactIdField;
			}
			set
			{
				this.lRawContactIdField = value;
				this.RaisePropertyChanged("lRawContactId");
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool lRawContactIdSpecified
		{
			get
			{
				return this.lRawContactIdFieldSpecified;
			}
			set
			{
				this.lRawContactIdFieldSpecified = value;
				this.RaisePropertyChanged("lRawContactIdSpecified");
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
