/*
 * Turns source files into (folder, item) pairs for the host and prints item hashes. ReadEml wraps
 * the single Mail that MailManipulator parses from the file. ReadXml builds items by reflection:
 * ReadObject recurses into child elements, and Property resolves each name or throws. Every pair
 * these readers return has a null Folder. Hash reads each source through Program.ReadSource and
 * prints one line per item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace Examiner
{
    /// <summary>
    /// The host's reader part for mail sources (.eml, .xml item lists) and the `hash` command.
    /// </summary>
    public static class MailSources
    {
        /// <summary>
        /// A Mail read from an .eml file.
        /// </summary>
        public static List<KeyValuePair<Folder, GenericMessageItem>> ReadEml(string p_strSource)
        {
            Mail objMail = new MailManipulator().GetMailFromEml(p_strSource);
            // An .eml file has no folder, so the key is null.
            return new List<KeyValuePair<Folder, GenericMessageItem>> { new KeyValuePair<Folder, GenericMessageItem>(null, objMail) };
        }

        /// <summary>
        /// The items of an .xml list: one element each, named after its class; attributes set the properties of the same name,
        /// child elements the object-valued ones. Appointments and tasks with a recurrence get their recurrence text, which is printed.
        /// </summary>
        public static List<KeyValuePair<Folder, GenericMessageItem>> ReadXml(string p_strSource)
        {
            List<KeyValuePair<Folder, GenericMessageItem>> objItems = new List<KeyValuePair<Folder, GenericMessageItem>>();
            MailManipulator objMailManipulator = new MailManipulator();
            // Only the root's direct children are items. XDocument.Load throws on a missing file
            // or malformed XML.
            foreach (XElement objElement in XDocument.Load(p_strSource).Root.Elements())
            {
                // The element name must match a class name in that namespace exactly, case
                // included. For example, <Mail> finds TORTEZA.SysMessagingItems.Mail.
                Type objType = typeof(GenericMessageItem).Assembly.GetType("TORTEZA.SysMessagingItems." + objElement.Name.LocalName);
                // Types in that namespace that are not items are refused too. For example,
                // <Folder> names a real class there but does not derive from GenericMessageItem.
                if (objType == null || !typeof(GenericMessageItem).IsAssignableFrom(objType))
                    throw new ArgumentException("unknown item " + objElement.Name.LocalName + " in " + p_strSource);
                object objItem = ReadObject(objElement, objType);
                if ((objItem is AppointmentItem && ((AppointmentItem)objItem).RecurrenceObject != null)
                    || (objItem is TaskItem && ((TaskItem)objItem).ObjectRecurrence != null))
                {
                    // The item is passed by ref, so the type tests that follow are made on
                    // whatever comes back.
                    objMailManipulator.SetRecurrenceString(ref objItem);
                    AppointmentItem objAppointment = objItem as AppointmentItem;
                    Console.WriteLine("recurrence: " + (objAppointment != null ? objAppointment.RecurrenceString : ((TaskItem)objItem).Recurrence));
                }
                objItems.Add(new KeyValuePair<Folder, GenericMessageItem>(null, (GenericMessageItem)objItem));
            }
            return objItems;
        }

        private static object ReadObject(XElement p_objElement, Type p_objType)
        {
            // The type needs a public parameterless constructor. Types without one, such as the ID
            // classes, make Activator throw.
            object objValue = Activator.CreateInstance(p_objType);
            foreach (XAttribute objAttribute in p_objElement.Attributes())
            {
                PropertyInfo objProperty = Property(p_objType, objAttribute.Name.LocalName);
                // Enum values are parsed by member name, case-sensitively. Other values go through
                // Convert.ChangeType with the invariant culture, so "1.5" reads as one and a half
                // on any machine. A Nullable property type makes Convert.ChangeType throw.
                objProperty.SetValue(objValue, objProperty.PropertyType.IsEnum
                    ? Enum.Parse(objProperty.PropertyType, objAttribute.Value)
                    : Convert.ChangeType(objAttribute.Value, objProperty.PropertyType, CultureInfo.InvariantCulture), null);
            }
            foreach (XElement objChild in p_objElement.Elements())
            {
                PropertyInfo objProperty = Property(p_objType, objChild.Name.LocalName);
                // A child element is built as the property's declared type, never as a subtype,
                // and its own attributes and children are read the same way.
                objProperty.SetValue(objValue, ReadObject(objChild, objProperty.PropertyType), null);
            }
            return objValue;
        }

        private static PropertyInfo Property(Type p_objType, string p_strName)
        {
            // The lookup is case-sensitive and finds public properties only. An attribute or child
            // element with no matching property aborts the whole file.
            PropertyInfo objProperty = p_objType.GetProperty(p_strName);
            if (objProperty == null)
                throw new ArgumentException(p_objType.Name + " has no property " + p_strName);
            return objProperty;
        }

        /// <summary>
        /// `hash <source>...`: prints each item's SHA256 and SHA1 as MailManipulator computes them ("" for items it does not hash).
        /// </summary>
        public static int Hash(string[] p_strSources, int p_iFirstSource)
        {
            MailManipulator objMailManipulator = new MailManipulator();
            // Starts at p_iFirstSource, so the command words before it are skipped. Each path is
            // made absolute first, and the system temp folder is passed as the second argument.
            for (int i = p_iFirstSource; i < p_strSources.Length; i++)
            {
                foreach (KeyValuePair<Folder, GenericMessageItem> objItem in Program.ReadSource(System.IO.Path.GetFullPath(p_strSources[i]), System.IO.Path.GetTempPath()))
                {
                    // Only Mail and AppointmentItem get a SHA256 value; every other item prints an
                    // empty one. SHA1 is computed for every item.
                    string strSHA256 = objItem.Value is Mail ? objMailManipulator.GetSHA256Value((Mail)objItem.Value)
                        : objItem.Value is AppointmentItem ? objMailManipulator.GetSHA256Value((AppointmentItem)objItem.Value) : "";
                    Console.WriteLine(objItem.Value.GetType().Name + " \"" + Program.ItemName(objItem.Value) + "\" SHA256=" + strSHA256
                        + " SHA1=" + objMailManipulator.GetSHA1ValueGeneric(objItem.Value));
                }
            }
            // Returns 0 whenever it completes; any exception from reading or hashing propagates to
            // the caller.
            return 0;
        }
    }
}
