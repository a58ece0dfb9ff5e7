// Stand-in for the CAD host's .NET API, not the host: only the types and members that src/ calls,
// working on the in-memory design file that Program.cs opens. What it does is printed on standard output.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET
{
    public struct DPoint3d
    {
        public double X, Y, Z;

        public DPoint3d(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public static DPoint3d Add(DPoint3d a, DPoint3d b) { return new DPoint3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }

        public static DPoint3d Subtract(DPoint3d a, DPoint3d b) { return new DPoint3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        public static DPoint3d Multiply(DPoint3d a, double scale) { return new DPoint3d(a.X * scale, a.Y * scale, a.Z * scale); }

        public override string ToString() { return FormattableString.Invariant($"({X}, {Y}, {Z})"); }
    }

    public struct DRange3d
    {
        public DPoint3d Low, High;
    }

    public struct DMatrix3d
    {
        public double XX, XY, XZ, YX, YY, YZ, ZX, ZY, ZZ;

        public static readonly DMatrix3d Identity = new DMatrix3d { XX = 1, YY = 1, ZZ = 1 };
    }
}

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>An element of a model; one that is not displayable is not graphical.</summary>
    public class Element
    {
        internal Element(long id) { ElementId = new ElementId(id); }

        public ElementId ElementId { get; private set; }

        public bool IsGraphics { get { return this is DisplayableElement; } }
    }

    public class DisplayableElement : Element
    {
        private readonly DRange3d range_;

        internal DisplayableElement(long id, DRange3d range) : base(id) { range_ = range; }

        public void CalcElementRange(out DRange3d range) { range = range_; }
    }
}

namespace Bentley.DgnPlatformNET
{
    public enum StatusInt { Success, Error }

    public enum DgnModelStatus { Success }

    public enum DgnModelType { Normal }

    public enum DgnFileOpenMode { ReadOnly }

    public enum ViewGroupStatus { Success, NoOpenView }

    public struct ElementId
    {
        private readonly long id_;

        internal ElementId(long id) { id_ = id; }

        public static explicit operator long(ElementId id) { return id.id_; }
    }

    public class ModelInfo
    {
        public double UorPerMaster { get; internal set; }
    }

    public class DgnModelRef
    {
        internal readonly List<DgnAttachment> Attachments = new List<DgnAttachment>();

        public DgnModel AsDgnModel() { return (DgnModel)this; }

        public List<DgnAttachment> GetDgnAttachments() { return Attachments; }
    }

    public class DgnModel : DgnModelRef
    {
        internal readonly List<Element> Elements = new List<Element>();
        private readonly ModelInfo info_ = new ModelInfo();
        private readonly DgnFile file_;

        internal DgnModel(DgnFile file) { file_ = file; }

        public ModelInfo GetModelInfo() { return info_; }

        public List<Element> GetGraphicElements() { return Elements; }

        public DgnFile GetDgnFile() { return file_; }
    }

    public class DgnAttachment
    {
        private readonly DgnModel model_;

        internal DgnAttachment(DgnModel model) { model_ = model; }

        public DgnModel GetDgnModel() { return model_; }
    }

    // The stand-in opens design files through its program only: the members below that open or copy
    // files are called by nothing that runs, and do nothing.
    public class DgnDocument
    {
        public static DgnDocument CreateForLocalFile(string fileName) { throw new NotSupportedException(); }
    }

    public class DgnFileOwner : IDisposable
    {
        public DgnFile DgnFile { get; }

        public void Dispose() { }
    }

    public class DgnFile
    {
        private readonly ViewGroupCollection viewGroups_ = new ViewGroupCollection();

        public ViewGroupCollection GetViewGroups() { return viewGroups_; }

        public static DgnFileOwner Create(DgnDocument document, DgnFileOpenMode openMode) { throw new NotSupportedException(); }

        public void LoadDgnFile(out StatusInt status) { throw new NotSupportedException(); }

        public int FindModelIdByName(string name) { throw new NotSupportedException(); }

        public DgnModel LoadRootModelById(out StatusInt status, int modelId, bool fillCache, bool loadAttachments, bool includeUndisplayed) { throw new NotSupportedException(); }

        public DgnModel CreateNewModel(out DgnModelStatus status, string name, DgnModelType type, bool is3d, DgnModel seedModel) { throw new NotSupportedException(); }
    }

    public class ViewGroupCollection
    {
        private ViewGroup active_;

        public ViewGroup GetActive() { return active_; }

        public ViewGroupStatus MakeActive(ViewGroup viewGroup, bool apply)
        {
            active_ = viewGroup;
            Console.WriteLine("active view group: " + viewGroup.Name);
            return ViewGroupStatus.Success;
        }
    }

    public class ViewGroupCopyOptions
    {
        public string NewName { get; set; }
    }

    /// <summary>A named set of eight views of a model.</summary>
    public class ViewGroup
    {
        internal readonly ViewInformation[] Views = new ViewInformation[8];
        internal string Name;

        /// <summary>
        /// The model, transient and apply arguments are ignored and all eight views start closed at
        /// a zero origin and delta, unlike the host, where the group is created for the given
        /// model.
        /// </summary>
        public ViewGroup(DgnModel model, bool transient, string name, bool apply)
        {
            Name = name;
            for (int i = 0; i < Views.Length; i++)
                Views[i] = new ViewInformation();
        }

        public ViewInformation GetViewInformation(int view) { return Views[view].Copy(); }

        public void SetViewInformation(ViewInformation viewInfo, int view) { Views[view] = viewInfo.Copy(); }

        // The stand-in's view groups live in memory alone: there is no file to write them to.
        public void SaveChanges() { }

        /// <summary>
        /// This stub only prints the stored origin and delta: the flags are ignored and nothing is
        /// drawn, whereas the host redraws the view on screen.
        /// </summary>
        public void SynchViewDisplay(int view, bool updateAll, bool redraw, bool updateFrame)
        {
            Console.WriteLine("view " + view + " redrawn: " + Views[view]);
        }

        public void From(ViewGroup source, ViewGroupCopyOptions options)
        {
            for (int i = 0; i < Views.Length; i++)
                Views[i] = source.Views[i].Copy();
            Name = options.NewName;
        }

        public ViewGroupStatus FindFirstOpenView(out int view)
        {
            view = Array.FindIndex(Views, v => v.IsOpen);
            return view < 0 ? ViewGroupStatus.NoOpenView : ViewGroupStatus.Success;
        }
    }

    public class ViewInformation
    {
        internal bool IsOpen;
        private DPoint3d origin_, delta_;

        /// <summary>
        /// The rotation is ignored and only the origin and delta are kept, unlike the host, where
        /// the rotation also sets the view's orientation.
        /// </summary>
        public void SetGeometry(DPoint3d origin, DPoint3d delta, DMatrix3d rotation)
        {
            origin_ = origin;
            delta_ = delta;
        }

        internal ViewInformation Copy() { return (ViewInformation)MemberwiseClone(); }

        public override string ToString() { return "origin " + origin_ + " delta " + delta_; }
    }
}

namespace Bentley.MstnPlatformNET
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAttribute : Attribute
    {
        public string MdlTaskID { get; set; }
    }

    public abstract class AddIn
    {
        protected AddIn(IntPtr mdlDesc) { }

        protected abstract int Run(string[] commandLine);

        internal int CallRun(string[] commandLine) { return Run(commandLine); }
    }

    /// <summary>The session: the design file and model that are active.</summary>
    public class Session
    {
        public static readonly Session Instance = new Session();

        internal DgnModel ActiveModel;

        public DgnModel GetActiveDgnModel() { return ActiveModel; }

        public DgnFile GetActiveDgnFile() { return ActiveModel.GetDgnFile(); }
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    public class Adapter : Form
    {
        // The stand-in has no main window to attach the form to.
        public void AttachAsTopLevelForm(AddIn addIn, bool modal) { }
    }
}

namespace Bentley.MstnPlatformNET.InteropServices
{
    public static class Utilities
    {
        public static readonly Bentley.Interop.MicroStationDGN.Application ComApp = new Bentley.Interop.MicroStationDGN.Application();
    }
}

namespace Bentley.Interop.MicroStationDGN
{
    public class Application
    {
        public readonly CadInputQueue CadInputQueue = new CadInputQueue();

        public ModelReference ActiveModelReference { get { return new ModelReference(); } }
    }

    public class ModelReference
    {
    }

    public class CadInputQueue
    {
        /// <summary>Hands a key-in to the host, which the stand-in prints.</summary>
        public void SendCommand(string command, bool asKeyin) { Console.WriteLine("key-in: " + command); }
    }
}
