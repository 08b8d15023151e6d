/*
 * Reports a device as added when it is constructed and as dropped when NotifyDrop is called. Each
 * time it builds one Device XML element and passes its markup, with the device type, to
 * NotifyDevice on a new ConsoleInputEventClass used as IConsoleConfig. The constructor keeps the
 * label, type and device space in public fields so that NotifyDrop can rebuild the same attributes
 * later. Changing those fields between the two calls changes what the drop message reports.
 */
using System;
using System.Xml;

using ConsoleEventsLib;

internal class DeviceNotifier
{
    public String DeviceLabel;
    public String DeviceType;
    public Int32 DeviceSpace;

    public DeviceNotifier(String name, String type, int deviceSpace)
    {
        DeviceLabel = name;
        DeviceType = type;
        DeviceSpace = deviceSpace;

        // XML
        XmlDocument doc = new XmlDocument();
        XmlElement rootNode = doc.CreateElement("Device");

        rootNode.SetAttribute("type", type);
        rootNode.SetAttribute("label", name);
        rootNode.SetAttribute("deviceSpace", deviceSpace.ToString());
        // switchID repeats deviceSpace, so both attributes carry the same number.
        rootNode.SetAttribute("switchID", deviceSpace.ToString());
        rootNode.SetAttribute("event", "Add");

        doc.AppendChild(rootNode);

      //  Notify System that devices is available

        IConsoleConfig objEvents = new ConsoleInputEventClass();
        objEvents.NotifyDevice(type, doc.OuterXml);
   }

   public void NotifyDrop()
   {
       // XML
       XmlDocument doc = new XmlDocument();
       XmlElement rootNode = doc.CreateElement("Device");

       rootNode.SetAttribute("type", DeviceType);
       rootNode.SetAttribute("label", DeviceLabel);
       rootNode.SetAttribute("deviceSpace", DeviceSpace.ToString());
       rootNode.SetAttribute("switchID", DeviceSpace.ToString());
       rootNode.SetAttribute("event", "Drop");

       doc.AppendChild(rootNode);

       //  Notify System that device is no longer available

       IConsoleConfig objEvents = new ConsoleInputEventClass();
       objEvents.NotifyDevice(DeviceType, doc.OuterXml);
   }
}
