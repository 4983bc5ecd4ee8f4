/*
 * Edits an endpoint description stored in an XML property element. Loading finds the value
 * element, caches its endpoint, application and profile attributes, and builds a cluster index
 * from the mandatory and optional child lists. Setters write straight into those cached nodes, ask
 * the code base validator about the changed node, and put the old text back before throwing if
 * anything fails. Clusters live both as child elements and in one dictionary keyed by id plus type
 * name, and add, remove and rekey keep the two in step. A restore point is a detached clone that
 * Restore swaps back in before rebuilding every cached reference.
 */
#region using
#region .NET Framework
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
#endregion // .NET Framework

#region Galmevan namespaces
using Galmevan.BeeKit.Validation;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Helpers.Xml;
#endregion // Galmevan namespaces

#endregion //using

namespace Galmevan.BeeKit.Editors.SimpleDescriptorEditors
{
    /// <summary>
    /// Wraps one ComplexValueProperty whose element holds a value child; every public change lands
    /// in that property's XML document, not in a separate model.
    /// </summary>
    public sealed class SimpleDescriptionProperty_1_0
    {
        #region Fields
        /// <summary>
        /// Clusters
        /// </summary>
        private XmlElement _optionalClusterElement;
        /// <summary>
        /// Parent of the mandatory cluster elements; AddCluster appends here when isMandatory is
        /// true and RemoveCluster detaches from here.
        /// </summary>
        private XmlElement _mandatoryClusterElement;
        /// <summary>
        /// Endpoint description
        /// </summary>
        private XmlElement _endpointDescriptionDefaultElement;
        /// <summary>
        /// Detached snapshot taken by SetRestorePoint; Restore clones it rather than inserting it,
        /// so one snapshot can be restored repeatedly.
        /// </summary>
        private XmlElement _endpointDescriptionRestoreElement;
        /// <summary>
        /// The live value element inside the property element; every cached attribute and cluster
        /// element points into it, so replacing it requires UpdatePropertyMembers to rebind them.
        /// </summary>
        private XmlElement _endpointDescriptionElement;
        /// <summary>
        /// Cached attribute nodes; the getters and setters read and write these objects directly,
        /// so they must belong to the current endpoint description element.
        /// </summary>
        private XmlAttribute _endpointNumberAttribute;
        private XmlAttribute _applicationIdAttribute;
        private XmlAttribute _applicationVersionAttribute;
        private XmlAttribute _applicationNameAttribute;
        private XmlAttribute _profileNameAttribute;
        private XmlAttribute _profileIdAttribute;

        private ComplexValueProperty _property;
        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Key is the cluster id followed by the type name, e.g. id "6" of type Input is stored as
        /// "6Input". Mandatory and optional clusters share this dictionary, so one id and type pair
        /// can appear in only one of the two lists.
        /// </summary>
        private Dictionary<string, Cluster> _clusters = new Dictionary<string, Cluster>();

        /// <summary>
        /// The property element must already belong to a document, because the namespace manager is
        /// built from its OwnerDocument.
        /// </summary>
        internal SimpleDescriptionProperty_1_0(ComplexValueProperty property)
        {
            _property = property;
            Deserialize(property.PropertyElement, XmlHelper.CreateNamespaceManager(property.PropertyElement.OwnerDocument));
        }

        private void Deserialize(XmlElement propertyElement, XmlNamespaceManager namespaceManager)
        {
            // The setter throws ArgumentNullException when the property element has no value
            // child, so construction fails rather than leaving a half-bound object.
            EndpointDescriptionElement = FindEndpointDescriptionElement(propertyElement, namespaceManager);
            // The default clone is taken once here, at load time.
            EndpointDescriptionDefaultElement = XmlHelper.CloneElement(EndpointDescriptionElement);
            UpdatePropertyMembers();
        }

        /// <summary>
        /// Rebinds every cached attribute and cluster element to the current endpoint description
        /// element. A missing attribute yields null from the collection indexer, and the matching
        /// getter then throws; a missing application, mandatory or optional child makes this method
        /// throw.
        /// </summary>
        private void UpdatePropertyMembers()
        {
            /// Endpoint description is the base one
            _endpointNumberAttribute = EndpointDescriptionElement.Attributes["endpointNumber"];

            XmlNamespaceManager formatNamespaceManager = XmlHelper.CreateNamespaceManager(EndpointDescriptionElement.OwnerDocument);
            XmlNode applicationNode = EndpointDescriptionElement.SelectSingleNode("./temp:application", formatNamespaceManager);

            _applicationIdAttribute = applicationNode.Attributes["appDevId"];
            _applicationVersionAttribute = applicationNode.Attributes["appDevVer"];
            _applicationNameAttribute = applicationNode.Attributes["name"];

            _profileIdAttribute = applicationNode.Attributes["profileid"];
            _profileNameAttribute = applicationNode.Attributes["profileName"];

            _mandatoryClusterElement = (XmlElement)applicationNode.SelectSingleNode("./temp:mandatory", formatNamespaceManager);
            // Cleared first so that calling this again after Restore rebuilds the index instead of
            // adding the same clusters a second time.
            _clusters.Clear();
            foreach (XmlNode childNode in MandatoryClusterElement.ChildNodes)
            {
                // Only element children become clusters; comments and whitespace nodes are
                // skipped.
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    AddLoadedCluster(_clusters, (XmlElement)childNode, true);
                }
            }
            
            _optionalClusterElement = (XmlElement)applicationNode.SelectSingleNode("./temp:optional", formatNamespaceManager);
            foreach (XmlNode childNode in OptionalClusterElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    AddLoadedCluster(_clusters, (XmlElement)childNode, false);
                }
            }
        }

        /// <summary>
        /// The duplicate check reads _clusters rather than the container argument; both callers
        /// pass _clusters. A duplicate throws partway through loading, and the clusters added
        /// before it remain in the dictionary.
        /// </summary>
        private void AddLoadedCluster(Dictionary<string, Cluster> container, XmlElement clusterElement, bool isMandatory)
        {
            Cluster cluster = new Cluster(this, clusterElement, isMandatory);
            if (ContainsClusterId_Type(cluster.Id, cluster.Type))
            {
                throw new ArgumentException(string.Format(Properties.Resources.ExceptionPropertyEndpointDescriptionContainsClusterId,
                    cluster.Type.ToString(),
                    cluster.Id));
            }
            container.Add(cluster.Id + cluster.Type.ToString(), cluster);
        }


        #region Helper methods

        /// <summary>
        /// Lets a caller test whether a property node has this shape, a value child, before
        /// constructing the wrapper.
        /// </summary>
        internal static bool IsPropertyType(XmlNode propertyNode, XmlNamespaceManager namespaceManager)
        {
            return FindEndpointDescriptionElement(propertyNode, namespaceManager) != null;
        }

        private static XmlElement FindEndpointDescriptionElement(XmlNode propertyNode, XmlNamespaceManager namespaceManager)
        {
            // SelectSingleNode returns null when there is no match, and the cast passes that null
            // through to the caller.
            return (XmlElement)propertyNode.SelectSingleNode("./temp:value", namespaceManager);
        }

        /// <summary>
        /// Validates the whole endpoint description element in its document, whereas each setter
        /// validates only the one attribute it changed.
        /// </summary>
        private ReadOnlyCollection<ValidationErrorBaseType> ValidateXml()
        {
            return Property.Component.CodeBase.Validator.Validate(
                EndpointDescriptionElement.OwnerDocument,
                EndpointDescriptionElement,
                false);
        }
        #endregion // Helper methods
        #endregion // Constructors

        #region Properties
        #region Generic properties
        /// <summary>
        /// Always false, so ThrowOnIsReadOnly never throws as written; every setter and cluster
        /// edit still goes through it.
        /// </summary>
        private bool IsReadOnly 
        {
            get { return false; }
        }

        private void ThrowOnIsReadOnly()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException(Properties.Resources.ExceptionPropertyIsReadOnly);
            }
        }
        #endregion // Generic properties

        #region Clusters
        /// <summary>
        /// Uses the same id plus type-name key as the dictionary, so the id must already be in the
        /// same text form it was stored under.
        /// </summary>
        public bool ContainsClusterId_Type(string id, Cluster.ClusterType clusterType)
        {
            return _clusters.ContainsKey(id + clusterType.ToString());
        }

        /// <summary>
        /// Normalizes the id, rejects a duplicate, builds a new element and attaches it to the
        /// mandatory or optional list.
        /// </summary>
        public Cluster AddCluster(string id, string name, Cluster.ClusterType clusterType, bool isMandatory)
        {
            ThrowOnIsReadOnly();
            try
            {
                // Round-trips through Int32 so "007" becomes "7" and collides with an existing
                // "7". Non-numeric or out-of-range text is rethrown as ArgumentException, and a
                // null id becomes "0".
                id = Convert.ToInt32(id).ToString();
            }
            catch (Exception)
            {
                throw new ArgumentException(string.Format(Properties.Resources.ExceptionPropertyEnpointClusterFormatError,
                    id));
            }
            // Checked after normalizing, so both the dictionary and the XML stay unchanged when
            // the id is taken.
            if (ContainsClusterId_Type(id, clusterType))
            {
                throw new ArgumentException(string.Format(Properties.Resources.ExceptionPropertyEndpointDescriptionContainsClusterId,
                    clusterType.ToString(),
                    id));
            }
            // Creates the element in the endpoint description's own document; it stays detached
            // until AddClusterInternal appends it.
            Cluster cluster = new Cluster(this, id, name, clusterType, isMandatory);
            if (isMandatory)
            {
                return AddClusterInternal(_clusters, _mandatoryClusterElement, cluster);
            }
            else
            {
                return AddClusterInternal(_clusters, _optionalClusterElement, cluster);
            }
        }

        /// <summary>
        /// Has an empty body, so every OnPropertyChanged call in this class and in Cluster does
        /// nothing.
        /// </summary>
        private void OnPropertyChanged(string str) { }
        

        private Cluster AddClusterInternal(Dictionary<string, Cluster> clusterList, XmlElement clustersElement, Cluster cluster)
        {
            // The dictionary is updated before the DOM, so a duplicate key throws before the
            // element is appended.
            clusterList.Add(cluster.Id + cluster.Type.ToString(), cluster);
            clustersElement.AppendChild(cluster.ClusterElement);

            OnPropertyChanged("ClusterList");
            return cluster;
        }

        /// <summary>
        /// The cluster's own IsMandatory flag picks the parent element. The result is false, and
        /// nothing changes, when the cluster's current key is not in the dictionary.
        /// </summary>
        public bool RemoveCluster(Cluster cluster)
        {
            ThrowOnIsReadOnly();
            if (cluster.IsMandatory)
            {
                return RemoveClusterInternal(_clusters, _mandatoryClusterElement, cluster);
            }
            else
            {
                return RemoveClusterInternal(_clusters, _optionalClusterElement, cluster);
            }
        }

        private bool RemoveClusterInternal(Dictionary<string, Cluster> clusterList, XmlElement clustersElement, Cluster cluster)
        {
            // The key is rebuilt from the cluster's current Id and Type, which ChangeClusterKey
            // keeps in step with the dictionary.
            bool result = clusterList.Remove(cluster.Id+ cluster.Type.ToString());
            if (result)
            {
                clustersElement.RemoveChild(cluster.ClusterElement);

                OnPropertyChanged("ClusterList");
            }
            return result;
        }

        /// <summary>
        /// Moves a cluster to the key of its new id and type; a clash throws before anything changes.
        /// </summary>
        private void ChangeClusterKey(Cluster cluster, string id, Cluster.ClusterType clusterType)
        {
            // Example: renaming the id of "6Input" to "8" adds "8Input", then removes "6Input".
            // The caller writes the attribute only after this returns, so the old values are still
            // readable here.
            string oldKey = cluster.Id + cluster.Type.ToString();
            string key = id + clusterType.ToString();
            if (key != oldKey)
            {
                _clusters.Add(key, cluster);
                _clusters.Remove(oldKey);
            }
        }

        private XmlElement OptionalClusterElement
        {
            get { return _optionalClusterElement; }
            set { _optionalClusterElement = value; }
        }
        private XmlElement MandatoryClusterElement
        {
            get { return _mandatoryClusterElement; }
            set { _mandatoryClusterElement = value; }
        }

        /// <summary>
        /// Returns the dictionary's live value collection, which reflects later adds and removes;
        /// its enumeration order is not defined by Dictionary.
        /// </summary>
        public ICollection<Cluster> Clusters
        {
            get { return _clusters.Values; }
        }
        #endregion // Clusters

        /// <summary>
        /// Swaps the live element for a fresh copy of the load-time default. AppendChild puts the
        /// copy after any other children of the parent, not at the original position.
        /// </summary>
        private void Reset()
        {
            XmlNode parentNode = EndpointDescriptionElement.ParentNode;
            parentNode.RemoveChild(EndpointDescriptionElement);
            // A deep clone is taken so the stored default is never attached and stays available
            // for later resets.
            EndpointDescriptionElement = (XmlElement)EndpointDescriptionDefaultElement.CloneNode(true);
            parentNode.AppendChild(EndpointDescriptionElement);

            OnPropertyChanged("EndpointDescriptionElement");
        }

        private XmlElement EndpointDescriptionDefaultElement
        {
            get { return _endpointDescriptionDefaultElement; }
            set { _endpointDescriptionDefaultElement = value; }
        }

        /// <summary>
        /// The snapshot covers the whole element, including both cluster lists, as it stands at
        /// this call.
        /// </summary>
        public void SetRestorePoint()
        {
            EndpointDescriptionRestoreElement = XmlHelper.CloneElement(EndpointDescriptionElement);            
        }

        /// <summary>
        /// After this, Cluster objects obtained earlier refer to elements in the detached tree;
        /// UpdatePropertyMembers builds new ones from the restored copy.
        /// </summary>
        public void Restore()
        {
            XmlNode parentNode = EndpointDescriptionElement.ParentNode;
            parentNode.RemoveChild(EndpointDescriptionElement);
            EndpointDescriptionElement = XmlHelper.CloneElement(EndpointDescriptionRestoreElement);
            parentNode.AppendChild(EndpointDescriptionElement);
            UpdatePropertyMembers();

            OnPropertyChanged("EndpointDescriptionElement");
        }

        private XmlElement EndpointDescriptionRestoreElement
        {
            get { return _endpointDescriptionRestoreElement; }
            set
            {
                _endpointDescriptionRestoreElement = value;
            }
        }

        private XmlElement EndpointDescriptionElement
        {
            get { return _endpointDescriptionElement; }
            set 
            {
                // Null arrives here when FindEndpointDescriptionElement finds no value child,
                // which turns a missing element into ArgumentNullException during construction.
                if (value == null)
                {
                    throw new ArgumentNullException(Properties.Resources.ExceptionPropertyEndpointDescriptionElementMissing);
                }
                _endpointDescriptionElement = value;
            }
        }

        /// <summary>
        /// Stored and returned as plain text, with no number conversion, unlike the id and version
        /// properties.
        /// </summary>
        public String EndpointNumber
        {
            get { return _endpointNumberAttribute.Value; }
            set
            {
                ThrowOnIsReadOnly();
                // Setting the current value does nothing: no validation and no change
                // notification.
                if (EndpointNumber != value)
                {                    
                    string previousValue = _endpointNumberAttribute.Value;
                    _endpointNumberAttribute.Value = value.ToString();

                    // Only the changed attribute is validated. On any error the old text is
                    // written back before the exception, so the document is left as it was.
                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _endpointNumberAttribute.OwnerDocument,
                    _endpointNumberAttribute,
                    false);
                    if (errors.Count != 0)
                    {
                        _endpointNumberAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }

                    OnPropertyChanged("EndPointNumber");
                }
            }
        }

        /// <summary>
        /// Stored in decimal and shown as four uppercase hex digits, e.g. stored "4660" reads as
        /// "1234". The stored text must parse as a decimal UInt16, otherwise the getter throws.
        /// </summary>
        public String ApplicationId
        {
            get { return Convert.ToUInt16(_applicationIdAttribute.Value).ToString("X4"); }
            set
            {
                ThrowOnIsReadOnly();
                // The new value is compared with the hex form, so writing back exactly what the
                // getter returned is a no-op.
                if (ApplicationId != value)
                {
                    string previousValue = _applicationIdAttribute.Value;
                    // The raw text is written first, so when hex conversion fails the validator
                    // sees the unconverted text before the rollback.
                    _applicationIdAttribute.Value = value;
                    bool convertException = false;
                    try
                    {
                        // Parses as base 16 and stores decimal, e.g. "1A2B" is stored as "6699";
                        // "10000" overflows UInt16 and is caught.
                        _applicationIdAttribute.Value = Convert.ToUInt16(_applicationIdAttribute.Value, 16).ToString();
                    }
                    catch (Exception)
                    {
                        // The dialog appears from inside the setter; validation still runs, and
                        // the exception thrown afterwards carries only the validator's errors,
                        // which may be an empty list.
                        MessageBox.Show("Device ID must be a valid UInt16 hexadecimal string",
                            "BeeKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        convertException = true;
                    }

                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _applicationIdAttribute.OwnerDocument,
                    _applicationIdAttribute,
                    false);
                    if (convertException || errors.Count != 0)
                    {
                        _applicationIdAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }

                    OnPropertyChanged("ApplicationId");
                }
            }
        }

        public String ApplicationVersion
        {
            // Unpadded hex, unlike the two ids: stored "10" reads as "A".
            get { return Convert.ToUInt16(_applicationVersionAttribute.Value).ToString("X"); }
            set
            {
                ThrowOnIsReadOnly();
                if (ApplicationVersion != value)
                {
                    string previousValue = _applicationVersionAttribute.Value;
                    _applicationVersionAttribute.Value = value;
                    bool convertException = false;
                    try
                    {
                        // Same hex-to-decimal conversion as ApplicationId; "F" is stored as "15",
                        // and any value up to FFFF passes this step.
                        _applicationVersionAttribute.Value = Convert.ToUInt16(_applicationVersionAttribute.Value, 16).ToString();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Application version must be a valid 4-bit hexadecimal string",
                            "BeeKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        convertException = true;
                    }

                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _applicationVersionAttribute.OwnerDocument,
                    _applicationVersionAttribute,
                    false);
                    if (convertException || errors.Count != 0)
                    {
                        _applicationVersionAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }
                    
                    OnPropertyChanged("ApplicationVersion");
                }
            }
        }

        /// <summary>
        /// Plain text like EndpointNumber; the only check is the validator's verdict on this
        /// attribute.
        /// </summary>
        public String ApplicationName
        {
            get { return _applicationNameAttribute.Value; }
            set
            {
                ThrowOnIsReadOnly();
                if (ApplicationName != value)
                {
                    string previousValue = _applicationNameAttribute.Value;
                    _applicationNameAttribute.Value = value;
                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _applicationNameAttribute.OwnerDocument,
                    _applicationNameAttribute,
                    false);
                    if (errors.Count != 0)
                    {
                        _applicationNameAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }

                    OnPropertyChanged("ApplicationName");
                }
            }
        }

        /// <summary>
        /// Same store, validate and roll-back sequence as ApplicationName.
        /// </summary>
        public String ProfileName
        {
            get { return _profileNameAttribute.Value; }
            set
            {
                ThrowOnIsReadOnly();
                if (ProfileName != value)
                {
                    string previousValue = _profileNameAttribute.Value;
                    _profileNameAttribute.Value = value;

                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _profileNameAttribute.OwnerDocument,
                    _profileNameAttribute,
                    false);
                    if (errors.Count != 0)
                    {
                        _profileNameAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }

                    OnPropertyChanged("ProfileName");
                }
            }
        }

        /// <summary>
        /// Same four-digit hex display and decimal storage as ApplicationId.
        /// </summary>
        public String ProfileId
        {
            get { return Convert.ToUInt16(_profileIdAttribute.Value).ToString("X4"); }
            set
            {
                ThrowOnIsReadOnly();
                if (ProfileId != value)
                {
                    string previousValue = _profileIdAttribute.Value;
                    _profileIdAttribute.Value = value;

                    bool convertException = false;
                    try
                    {
                        // Example: "0104" is parsed as hex 0x104 and stored as "260".
                        _profileIdAttribute.Value = Convert.ToUInt16(_profileIdAttribute.Value, 16).ToString();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Profile ID must be a valid UInt16 hexadecimal string",
                            "BeeKit Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        convertException = true;
                    }

                    ReadOnlyCollection<ValidationErrorBaseType> errors = Property.Component.CodeBase.Validator.Validate(
                    _profileIdAttribute.OwnerDocument,
                    _profileIdAttribute,
                    false);
                    if (convertException || errors.Count != 0)
                    {
                        _profileIdAttribute.Value = previousValue;
                        throw new PropertyInvalidValueException(errors);
                    }                    

                    OnPropertyChanged("ProfileId");
                }
            }
        }

        /// <summary>
        /// The owning property; setters reach the validator through its Component.CodeBase chain.
        /// </summary>
        public ComplexValueProperty Property
        {
            get { return _property; }
        }

        #endregion // Properties

        /// <summary>
        /// Wraps one cluster element and keeps all its state in that element's attributes. It holds
        /// its owner so that changing Id or Type can rekey the owner's dictionary before the
        /// attribute text changes.
        /// </summary>
        public sealed class Cluster
        {
            #region Fields
            private const string ClusterIdText = "id";
            private const string ClusterNameText = "name";
            private const string ClusterTypeText = "type";

            private readonly XmlElement _clusterElement;
            /// <summary>
            /// Set when the cluster is constructed and never changed; RemoveCluster uses it to
            /// choose which parent element to detach from.
            /// </summary>
            private bool _isMandatory;

            private readonly SimpleDescriptionProperty_1_0 _simpleDescriptionProperty;

            private XmlAttribute _idAttribute;
            private XmlAttribute _nameAttribute;
            private XmlAttribute _typeAttribute;
            #endregion // Fields

            #region Constructors
            /// <summary>
            /// Wraps an element already in the document, as found while loading.
            /// </summary>
            internal Cluster(SimpleDescriptionProperty_1_0 simpleDescriptionProperty, XmlElement clusterElement, bool isMandatory)
            {
                _simpleDescriptionProperty = simpleDescriptionProperty;
                _clusterElement = clusterElement;
                _isMandatory = isMandatory;
                Deserialize();
            }

            /// <summary>
            /// Builds a new, detached element; the owner appends it only after its duplicate check
            /// passes.
            /// </summary>
            internal Cluster(SimpleDescriptionProperty_1_0 simpleDescriptionProperty, string id, string name, ClusterType type, bool isMandatory)
            {
                _simpleDescriptionProperty = simpleDescriptionProperty;
                _clusterElement = CreateClusterElement(id, name, type);
                _isMandatory = isMandatory;
                Deserialize();
            }

            private XmlElement CreateClusterElement(string id, string name, ClusterType type)
            {
                // Uses the endpoint description element's prefix and namespace URI, so new
                // clusters share the namespace of the loaded ones.
                XmlElement newCluster = _simpleDescriptionProperty.EndpointDescriptionElement.OwnerDocument.CreateElement(
                            _simpleDescriptionProperty.EndpointDescriptionElement.Prefix + ":cluster",
                            _simpleDescriptionProperty.EndpointDescriptionElement.NamespaceURI);
                // The type is written as the enum name, "Input" or "Output", which is also the
                // suffix of the dictionary key.
                newCluster.SetAttribute(ClusterTypeText, Enum.GetName(typeof(ClusterType), type));
                newCluster.SetAttribute(ClusterNameText, name);
                newCluster.SetAttribute(ClusterIdText, id);

                return newCluster;
            }

            private void Deserialize()
            {
                // Caches the attribute nodes; an element that lacks one leaves the field null, and
                // the matching property then throws.
                _idAttribute = ClusterElement.Attributes[ClusterIdText];
                _nameAttribute = ClusterElement.Attributes[ClusterNameText];
                _typeAttribute = ClusterElement.Attributes[ClusterTypeText];
            }
            #endregion //Constructors

            #region Properties
            internal XmlElement ClusterElement
            {
                get { return _clusterElement; }
            }

            public bool IsMandatory
            {
                get { return _isMandatory; }
            }

            public SimpleDescriptionProperty_1_0 SimpleDescriptionProperty_1_0
            {
                get { return _simpleDescriptionProperty; }
            }

            public String Id
            {
	            get { return _idAttribute.Value; }
	            set 
                {
                    _simpleDescriptionProperty.ThrowOnIsReadOnly();
                    // Unlike AddCluster, this setter does not normalize the id: "07" is stored as
                    // "07" and keyed as "07Input".
                    if (_idAttribute.Value != value.ToString())
                    {
                        // Rekeyed before the attribute is written, so a key clash throws and
                        // leaves the id unchanged.
                        _simpleDescriptionProperty.ChangeClusterKey(this, value.ToString(), Type);
                        _idAttribute.Value = value.ToString();

                        _simpleDescriptionProperty.OnPropertyChanged("Id");
                    }
                }
            }

            public String Name
            {
                get { return _nameAttribute.Value; }
                set
                {
                    _simpleDescriptionProperty.ThrowOnIsReadOnly();
                    // The name is not part of the key and is not validated, so it is simply
                    // overwritten.
                    if (_nameAttribute.Value != value)
                    {
                        _nameAttribute.Value = value;

                        _simpleDescriptionProperty.OnPropertyChanged("Name");
                    }
                }
            }

            public ClusterType Type
            {
                get 
                {
                    // The parse ignores case, so "input" reads as Input; text matching neither
                    // name throws ArgumentException.
                    return (ClusterType)Enum.Parse(typeof(ClusterType), _typeAttribute.Value, true);
                }
                set 
                {
                    _simpleDescriptionProperty.ThrowOnIsReadOnly();
                    string newValue = Enum.GetName(typeof(ClusterType), value);
                    // Compared against the canonical name: an attribute "input" set to Input is
                    // rewritten as "Input", and the key "6Input" stays the same, so the dictionary
                    // is untouched.
                    if (_typeAttribute.Value != newValue)
                    {
                        // Rekeyed under the current Id and the new type before the attribute
                        // changes, e.g. "6Input" becomes "6Output".
                        _simpleDescriptionProperty.ChangeClusterKey(this, Id, value);
                        _typeAttribute.Value = newValue;

                        _simpleDescriptionProperty.OnPropertyChanged("Type");
                    }
                }
            }
            #endregion // Properties
            #region Enums
            /// <summary>
            /// The member names serve both as attribute text and as the key suffix, so renaming a
            /// member changes both the stored XML and the keys.
            /// </summary>
            public enum ClusterType
            {
                Input,
                Output
            }
            #endregion // Enums
        }
    }
}
