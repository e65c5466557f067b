using System;
using System.Collections.Generic;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// One undoable edit of the configuration tree: the channels, groups, devices and tags it
    /// touched and what was done to them. Each object finds its place in the tree through its own
    /// ChannelName, GroupName and DeviceName, as the rest of the code does.
    /// Delete: the objects were removed; undo puts them back, redo removes them again.
    /// Added, CopyPaste: the objects are the new ones in the tree; undo removes them, redo puts
    /// them back.
    /// CutPaste: the cut objects were moved, and the pasted list holds a copy of each taken before
    /// the move, at the same index; undo moves each object back to where its copy says, redo
    /// moves it to where it was before the undo.
    /// </summary>
    public class UndoObject
    {
        private List<object> objects;
        private List<object> cutObjects;
        private Actions action;
        // Where each cut object stood when it was moved back, for redo.
        private List<string[]> redoPlaces = new List<string[]>();

        public UndoObject(List<object> objects, Actions action)
            : this(objects, new List<object>(), action)
        {
        }

        public UndoObject(List<object> pasted, List<object> cut, Actions action)
        {
            this.objects = pasted;
            this.cutObjects = cut;
            this.action = action;
        }

        public void Undo()
        {
            switch (action)
            {
                case Actions.Delete:
                    foreach (object o in objects)
                        put(o);
                    break;
                case Actions.Added:
                case Actions.CopyPaste:
                    foreach (object o in objects)
                        remove(o);
                    break;
                case Actions.CutPaste:
                    redoPlaces.Clear();
                    for (int i = 0; i < cutObjects.Count; i++)
                        redoPlaces.Add(move(cutObjects[i], placeOf(objects[i])));
                    break;
            }
        }

        public void Redo()
        {
            switch (action)
            {
                case Actions.Delete:
                    foreach (object o in objects)
                        remove(o);
                    break;
                case Actions.Added:
                case Actions.CopyPaste:
                    foreach (object o in objects)
                        put(o);
                    break;
                case Actions.CutPaste:
                    for (int i = 0; i < cutObjects.Count && i < redoPlaces.Count; i++)
                        move(cutObjects[i], redoPlaces[i]);
                    break;
            }
        }

        private static OpcServerContainer container
        {
            get { return ApplicationModel.MainContainer; }
        }

        /// <summary>
        /// Puts the object back under its parent named by its own names. An object whose name is
        /// taken there by now is left out rather than replacing the other.
        /// </summary>
        private static void put(object o)
        {
            RootModel root = container.Root;
            if (o is ChannelModel)
            {
                ChannelModel c = (ChannelModel)o;
                if (!root.ContainsChannel(c.ChannelName))
                    root.PutChannel(c.ChannelName, c);
            }
            else if (o is GroupModel)
            {
                GroupModel g = (GroupModel)o;
                ChannelModel c = root.GetChannel(g.ChannelName);
                if (!c.ContainsGroup(g.GroupName))
                    c.PutGroup(g.GroupName, g);
            }
            else if (o is DeviceModel)
            {
                DeviceModel d = (DeviceModel)o;
                ChannelModel c = root.GetChannel(d.ChannelName);
                if (d.GroupName != "" && c.ContainsGroup(d.GroupName))
                {
                    GroupModel g = c.GetGroup(d.GroupName);
                    if (!g.ContainsDevice(d.DeviceName))
                        g.PutDevice(d.DeviceName, d);
                }
                else if (!c.ContainsDevice(d.DeviceName))
                {
                    c.PutDevice(d.DeviceName, d);
                }
            }
            else if (o is TagModel)
            {
                TagModel t = (TagModel)o;
                DeviceModel d = deviceOf(t);
                if (!d.ContainsTag(t.TagName))
                    d.PutTag(t.TagName, t);
            }
        }

        private static void remove(object o)
        {
            if (o is ChannelModel)
                container.RemoveChannel((ChannelModel)o);
            else if (o is GroupModel)
                container.RemoveGroup((GroupModel)o);
            else if (o is DeviceModel)
                container.RemoveDevice((DeviceModel)o);
            else if (o is TagModel)
                deviceOf((TagModel)o).RemoveTag(((TagModel)o).TagName);
        }

        private static DeviceModel deviceOf(TagModel t)
        {
            ChannelModel c = container.Root.GetChannel(t.ChannelName);
            if (t.GroupName != "" && c.ContainsGroup(t.GroupName))
                return c.GetGroup(t.GroupName).GetDevice(t.DeviceName);
            return c.GetDevice(t.DeviceName);
        }

        /// <summary>
        /// The parent's names: channel, group and device; those that don't apply are empty.
        /// </summary>
        private static string[] placeOf(object o)
        {
            if (o is GroupModel)
                return new string[] { ((GroupModel)o).ChannelName, "", "" };
            if (o is DeviceModel)
                return new string[] { ((DeviceModel)o).ChannelName, ((DeviceModel)o).GroupName, "" };
            if (o is TagModel)
                return new string[] { ((TagModel)o).ChannelName, ((TagModel)o).GroupName, ((TagModel)o).DeviceName };
            // A channel has no parent to move to: a cut channel stays where it is.
            return new string[] { "", "", "" };
        }

        /// <summary>
        /// Takes the object out of its place, renames it to the given parent and puts it there.
        /// Returns the place it left.
        /// </summary>
        private static string[] move(object o, string[] place)
        {
            string[] old = placeOf(o);
            if (o is ChannelModel)
                return old;
            remove(o);
            if (o is GroupModel)
            {
                ((GroupModel)o).ChannelName = place[0];
            }
            else if (o is DeviceModel)
            {
                ((DeviceModel)o).ChannelName = place[0];
                ((DeviceModel)o).GroupName = place[1];
            }
            else if (o is TagModel)
            {
                ((TagModel)o).ChannelName = place[0];
                ((TagModel)o).GroupName = place[1];
                ((TagModel)o).DeviceName = place[2];
            }
            put(o);
            return old;
        }
    }
}
