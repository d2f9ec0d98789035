/*
 * Saves an EDT profile next to the data that the base writer produces. WriteFormatInfo builds XML
 * serialization overrides so that each reaction action is written under an element named after its
 * own runtime type. It then serializes the profile into a ".settings" custom-info file through the
 * base class and shows a message box if that fails. The base format writing runs afterwards in
 * either case.
 */
namespace EdtAnalyzer
{
    using System;
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using FenreLin.BData;

    /// <summary>
    /// Write EDT data in EEG files.
    /// </summary>
    public class EdtDataWriter : DataWriter
    {
        /// <summary>
        /// Set once in the constructor and read each time WriteFormatInfo runs.
        /// </summary>
        private EdtProfile m_edtProfile;

        /// <summary>
        /// initializing constructing
        /// </summary>
        /// <param name="name"></param>
        /// <param name="extension"></param>
        /// <param name="edtProfile"></param>
        public EdtDataWriter(string name, string extension, EdtProfile edtProfile)
            : base(name, extension)
        {
            m_edtProfile = edtProfile;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool WriteFormatInfo()
        {
            // Prepare XML attribute overrides for writing the reaction actions of EdtProfile
            XmlAttributes actionAttributes = new XmlAttributes();
            XmlAttributeOverrides attributeOverrides = new XmlAttributeOverrides();

            // Action types from every reaction go into one XmlAttributes set, because the override
            // is registered once for the Actions member of the Reaction type, not per reaction.
            foreach (Reaction reaction in m_edtProfile.Reactions)
            {
                foreach (FenreLin.BData.Action action in reaction.Actions)
                {
                    string type = "";
                    int n = -1;
                    XmlElementAttribute elementAttribute = null;


                    // To save string action as e.g. SearchOnServerAction,
                    //  not <anyType xsi:type="SearchOnServerAction"/>
                    type = action.GetType().ToString();
                    // Takes the text after the last dot of the full type name. For example,
                    // "A.B.SearchOnServerAction" gives ".SearchOnServerAction" from Substring, and
                    // Trim('.') then drops the leading dot. A name with no dot is used unchanged.
                    n = type.LastIndexOf('.');
                    if (n != -1)
                        type = type.Substring(n).Trim('.');
                    elementAttribute = new XmlElementAttribute(type, action.GetType());

                    if (actionAttributes.XmlElements.IndexOf(elementAttribute) == -1)
                        actionAttributes.XmlElements.Add(elementAttribute);
                }
            }

            attributeOverrides.Add(typeof(Reaction), "Actions", actionAttributes);

            bool res = WriteCustomInfoXml(m_edtProfile,
                typeof(EdtProfile), attributeOverrides, ".settings");

            // The error text comes from the base class's m_Exception. A failure here or in the
            // base write makes the method return false.
            if (!res)
            {
                MessageBox.Show(m_Exception.Message, "Save EDT .settings error");
            }

            if (!base.WriteFormatInfo()) res = false;

            return res;
        }
    }
}
