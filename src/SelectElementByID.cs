using System;
using System.IO;
using System.Windows.Forms;


using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.InteropServices;


using System.Text.RegularExpressions;


namespace PelnoTec
{
/// <summary>
    /// This add-in demonstrate how to select / focus the element
    /// </summary>
    [AddInAttribute(MdlTaskID = "PelnoTec")]
    internal sealed class SelectElementByID : AddIn
    {

        // static variable Addin created and initialized to null.
        public static SelectElementByID Addin = null;

        /// <summary>
        /// Constructor where the base class is constructed with the DLL's MDL descriptor
        /// </summary>
        /// <param name="mdlDesc">this dll's Mdl descriptor</param>
        SelectElementByID(System.IntPtr mdlDesc) : base(mdlDesc)
        {
            // The instance is recorded here so that Instance can hand it to AttachAsTopLevelForm
            // when the dialog opens.
            Addin = this;
        }

        /// <summary>
        /// Run method
        /// </summary>
        /// <param name="commandLine">keyin args</param>
        /// <returns>0 to keep add-in loaded</returns>
        protected override int Run(String[] commandLine)
        {
            // A non-zero return would let the add-in be unloaded, and Instance would no longer be
            // backed by a live add-in.
            return 0; // return non-zero to decline unloading
        }

        internal static SelectElementByID Instance
        {
            get
            {
                return Addin;
            }
        }
    }

    /// <summary>
    /// Provide method to set a view to focus on an element.
    /// </summary>
    internal class ElementLocator
    {
        /// <summary>
        /// element Id
        /// </summary>
        private readonly Bentley.DgnPlatformNET.ElementId id_;

        /// <summary>
        /// The .NET element object
        /// </summary>
        private Bentley.DgnPlatformNET.Elements.DisplayableElement el_;

        /// <summary>
        /// The inverse of the number of uors in a master unit
        /// </summary>
        private double UORs_;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="element">the element</param>
        public ElementLocator(Element element)
        {
            DgnModel activeDgnModel = Session.Instance.GetActiveDgnModel();

            // This stores the reciprocal. For example, 10000 UORs per master unit gives 0.0001.
            UORs_ = 1.0 / activeDgnModel.GetModelInfo().UorPerMaster;
            // The cast throws if the element is not a DisplayableElement. The caller creates a
            // locator only after checking IsGraphics.
            el_ = (DisplayableElement)element;
        }

        /// <summary>
        /// Retrieve range information about this element
        /// </summary>
        /// <param name="origin">The origin of the scaled range</param>
        /// <param name="delta">The extent of the element</param>
        /// <param name="scale">A scale factor</param>
        private void GetElementGeometry(out Bentley.GeometryNET.DPoint3d origin, out Bentley.GeometryNET.DPoint3d delta,
                                                             double scale)
        {
            // Element Range Center
            Bentley.GeometryNET.DRange3d elementRange;
            el_.CalcElementRange(out elementRange);

            // The range center
            Bentley.GeometryNET.DPoint3d center = Bentley.GeometryNET.DPoint3d.Multiply(Bentley.GeometryNET.DPoint3d.Add(elementRange.Low, elementRange.High), 0.5);

            // Scale the range
            Bentley.GeometryNET.DPoint3d extTemp =  Bentley.GeometryNET.DPoint3d.Multiply((Bentley.GeometryNET.DPoint3d)Bentley.GeometryNET.DPoint3d.Subtract(elementRange.Low, center), scale);            

            // Set origin to the low corner of the scaled range
            origin = Bentley.GeometryNET.DPoint3d.Add(center, extTemp);

            // Set range to scaled range
            delta = Bentley.GeometryNET.DPoint3d.Multiply((Bentley.GeometryNET.DPoint3d)Bentley.GeometryNET.DPoint3d.Subtract(elementRange.High, elementRange.Low), scale);
        }

        /// <summary>
        /// Set a view to focus on an element.
        /// </summary>
        /// <param name="viewGroup">view group containing the view</param>
        /// <param name="nView">the view index</param>
        /// <param name="origin">origin of the scaled element range</param>
        /// <param name="elementDelta">delta used to place element within a volume</param>
        private void SetViewGeometry(Bentley.DgnPlatformNET.ViewGroup viewGroup, int nView, Bentley.GeometryNET.DPoint3d origin, 
            Bentley.GeometryNET.DPoint3d elementDelta, Bentley.DgnPlatformNET.DgnModel model)
        {
            // Get the view information
            Bentley.DgnPlatformNET.ViewInformation viewInfo = viewGroup.GetViewInformation(nView);

            // Use an unrotated view
            Bentley.GeometryNET.DMatrix3d rotation = Bentley.GeometryNET.DMatrix3d.Identity;

            // Set geometry on the view information
            viewInfo.SetGeometry(origin, elementDelta, rotation);

            // Set View information
            viewGroup.SetViewInformation(viewInfo,nView);
            // The new geometry is saved to the view group before the view is redrawn, so the
            // redraw uses the updated information.
            viewGroup.SaveChanges();

            // Redraw the view
            viewGroup.SynchViewDisplay(nView, false, true, false);

            // Now update the view for other views
            UpdateViews(viewGroup, model, viewInfo, nView);
        }

        /// <summary>
        /// Copy view information to a transient view group and make it active.
        /// </summary>
        /// <param name="source">source view group</param>
        /// <param name="viewInfo">new configuration for the view</param>
        /// <param name="nView">the view index</param>
        private void UpdateViews(Bentley.DgnPlatformNET.ViewGroup source, Bentley.DgnPlatformNET.DgnModel model, 
                                            Bentley.DgnPlatformNET.ViewInformation viewInfo, int nView)
        {
            // Set up a transient view group
            Bentley.DgnPlatformNET.ViewGroup transientGroup = new Bentley.DgnPlatformNET.ViewGroup(model, true, "Transient View Group", false);

            // Set up the copy options
            Bentley.DgnPlatformNET.ViewGroupCopyOptions copyOptions  = new Bentley.DgnPlatformNET.ViewGroupCopyOptions();
            // This matches the name passed to the transient group's constructor.
            copyOptions.NewName = "Transient View Group";

            // Copy the view information of the source view group to the transient view group
            transientGroup.From(source, copyOptions);

            // Change the information in the transient view group
            transientGroup.SetViewInformation(viewInfo,nView);

            // Make the view group active
            model.GetDgnFile().GetViewGroups().MakeActive(transientGroup, false);
        }

        /// <summary>
        /// Focuses the first open view on the element
        /// </summary>
        /// <param name="nView">the view index</param>
        public void FocusInView(int nView)
        {
            // Get the active model
            DgnModel activeDgnModel = Session.Instance.GetActiveDgnModel();

            // Non-graphic elements leave every view unchanged.
            if ((null != el_) && el_.IsGraphics)
            {
                    Bentley.DgnPlatformNET.ViewGroupCollection viewGroups = Session.Instance.GetActiveDgnFile().GetViewGroups();
                    Bentley.DgnPlatformNET.ViewGroup cadOriginalSource = viewGroups.GetActive();

                    // -1 means no open view was found. It is checked again after a successful
                    // status.
                    int outFirstViewNum = -1;
                    // Find the first open view
                     if (Bentley.DgnPlatformNET.ViewGroupStatus.Success == cadOriginalSource.FindFirstOpenView(out outFirstViewNum))
                    {
                        if (-1 != outFirstViewNum)
                        {
                            // Calculate Range scale
                            double scale = 2.0; // 2 times the range extend

                            // Origin is the low corner of the scaled range, and delta is its full
                            // size in each axis.
                            Bentley.GeometryNET.DPoint3d origin, delta;
                            GetElementGeometry(out origin, out delta, scale);

                            SetViewGeometry(cadOriginalSource,outFirstViewNum,origin,delta,activeDgnModel);
                        }
                    }
            }
        }
        

    }
    public partial class FormMain : Bentley.MstnPlatformNET.WinForms.Adapter
    {
        /// <summary>
        /// used to track element IDs found in reference model.
        /// </summary>
        private bool elementFound;
        private string foundElementID;
        private Bentley.Interop.MicroStationDGN.ModelReference foundModelReference;
        
        public FormMain()
        {
            elementFound = false;
            foundElementID = string.Empty;
            // The COM active model reference is captured when the form is created. It does not
            // follow later model switches.
            foundModelReference = Utilities.ComApp.ActiveModelReference;
            InitializeComponent();
        }


        /// <summary>
        /// Search for element in model passed.
        /// </summary>
        private static Bentley.DgnPlatformNET.Elements.Element SearchModel(Bentley.DgnPlatformNET.DgnModelRef dgnModelRef, long eleID)
        {
            // search for graphic element
            Bentley.DgnPlatformNET.Elements.Element element = null;
            // Only graphic elements are enumerated, so non-graphic elements with the requested ID
            // are never returned from this model.
            foreach (Element graphicEle in dgnModelRef.AsDgnModel().GetGraphicElements())
            {
                if (eleID == (long)graphicEle.ElementId)
                {
                    element = graphicEle;
                    break;
                }

            }

            // Attachments are searched only when the model itself has no match. The search is
            // depth-first in attachment order, and the first match wins.
            if (null == element)    // try to find element in attachments of this model
            {
                foreach (Bentley.DgnPlatformNET.DgnAttachment dgnModelAttachment in dgnModelRef.GetDgnAttachments())
                {
                    // Attachments whose model cannot be obtained are skipped rather than searched.
                    if (null == dgnModelAttachment.GetDgnModel())   // attachment not loaded or missing: nothing to search
                        continue;
                    Element ele = SearchModel(dgnModelAttachment.GetDgnModel(), eleID);
                    if (null != ele)
                    {
                        element = ele;
                        break;
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// Respond to Find push
        /// </summary>
        private void buttonFind_Click(object sender, EventArgs e)
        {
            // The event is raised before the text is parsed, so subscribers get the raw text,
            // including empty or non-numeric input.
            OnFindButtonPushed(new CustomEventArgs { Name = textBoxID.Text });

            // validated input - is an long integer typed into textBox.
            long value;
            // An overflowing value, an empty string or non-digit text makes TryParse return false.
            // A leading sign is accepted, so negative IDs reach the search.
            bool stat = Int64.TryParse(textBoxID.Text, out value);
            if (stat)
            {
                DgnModelRef dgnModelRef = Session.Instance.GetActiveDgnModel();

                Element foundElement = SearchModel(dgnModelRef, value);

                if (null == foundElement)
                {
                    MessageBox.Show("Element with ID: " + textBoxID.Text + " not found", "Element not found");
                }
                else
                {
                    if (foundElement.IsGraphics)
                    {
                        ElementLocator eLocator = new ElementLocator(foundElement);

                        Bentley.DgnPlatformNET.ViewGroupCollection viewGroups = Session.Instance.GetActiveDgnFile().GetViewGroups();

                        Bentley.DgnPlatformNET.ViewGroup active = viewGroups.GetActive();

                        int foundViewNum = -1;

                        // Find the first open view
                        if (Bentley.DgnPlatformNET.ViewGroupStatus.Success == active.FindFirstOpenView(out foundViewNum))
                        {
                            foundViewNum += 1;  // Set found view to next view up
                            eLocator.FocusInView(foundViewNum);
                            Bentley.Interop.MicroStationDGN.Application app = Utilities.ComApp;
                            // This runs after the view is refocused. The selection is issued as a
                            // key-in by numeric ID, not by element reference.
                            string Cmdstr = "select byelemid " + value.ToString();
                            app.CadInputQueue.SendCommand(Cmdstr, true);
                            // This redraw follows the selection so that the selected element
                            // appears highlighted in the refocused view.
                            app.CadInputQueue.SendCommand("update view extended", true);
                        }
                    }
                    else
                    {
                        // This shows the .NET type name of the element wrapper.
                        string typeFound = foundElement.GetType().ToString();
                        MessageBox.Show("Element is not graphical, element is type: " + typeFound);
                    }
                }
            }
            else
            {
                // This also appears for an empty box and for numbers outside the Int64 range.
                MessageBox.Show("Element ID must be an integer number", "Invalid input");
            }
        
 
 
        }

        /// <summary>
        /// Event for the Find button.
        /// </summary>
        public static event EventHandler<CustomEventArgs> FindButtonPushed;
        protected virtual void OnFindButtonPushed(CustomEventArgs e)
        {
            EventHandler<CustomEventArgs> handler = FindButtonPushed;
            handler(this, e);
        }

        /// <summary>
        /// Method to handle the form's close.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Copies a model of an external file into a new model of the active file.
        /// </summary>
        private Bentley.DgnPlatformNET.DgnModel CopyModelFromExternalFile(string sourceDgnFilename, string sourceModelName, string newModelName, DgnModelType dgnModelType)
        {
            // First load the source file
            if (File.Exists(sourceDgnFilename))
            {
                StatusInt status = StatusInt.Error;

                // Specify a file to load.
                DgnDocument dgnDocument = DgnDocument.CreateForLocalFile(sourceDgnFilename);

                // Create Dgn file on top of the document; load it
                DgnFileOwner sourceDgnFileOwner = DgnFile.Create(dgnDocument, DgnFileOpenMode.ReadOnly);
                sourceDgnFileOwner.DgnFile.LoadDgnFile(out status);

                DgnFile sourceDgnFile = sourceDgnFileOwner.DgnFile;

                // Load the desired DgnModel

                StatusInt stat = StatusInt.Error;
                DgnModel loadedModel = sourceDgnFile.LoadRootModelById(out stat, sourceDgnFile.FindModelIdByName(sourceModelName), true, true, false);

                try
                {
                    DgnModelStatus modelStatus;
                    DgnModel newModel = Session.Instance.GetActiveDgnFile().CreateNewModel(out modelStatus, newModelName, dgnModelType, false, loadedModel);
                    return newModel;
                }
                catch (Exception)
                {
                    // A failure inside CreateNewModel returns null, the same result as a missing
                    // source file.
                    return null;
                }
                finally
                {
                    // This runs on both the return and the catch path, after CreateNewModel has
                    // finished using loadedModel. The source file must therefore stay open until
                    // the new model is created.
                    sourceDgnFileOwner.Dispose();   // close the source file
                }
            }
            else
            {
                return null;
            }
        }

    }

    public class CustomEventArgs : EventArgs
    {
        // Property declarations
        public string Name { get; set; }
    }


    /// <summary>
    /// A utility class for holding just a few of the MicroStation
    /// Keyin commands.
    /// </summary>
    internal class KeyinCommands
    {
        /// <summary>
        /// This stays false after the first dialog, so reopening the dialog does not add duplicate
        /// handlers to the static event.
        /// </summary>
        private static bool initialRun = true;

        /// <summary>
        /// Displays the dialog. Attachs it as a modal child window so that
        /// it properly tracks MicroStation's main window.
        /// </summary>
        /// <param name="unparsed">The unparsed string.</param>
        public static void ShowDialog(string unparsed)
        {
            if (initialRun)
            {
                // The event is static, so it is subscribed only once, before the first form
                // exists. OnFindButtonPushed calls the handler directly, so a handler must be
                // attached before any Find click.
                FormMain.FindButtonPushed += FindButtonPushed;
                initialRun = false;
            }

            FormMain form = new FormMain();
            form.AttachAsTopLevelForm(SelectElementByID.Instance, true);
            form.ShowDialog();
        }

        private static void FindButtonPushed(object sender, CustomEventArgs e)
        { }
    }
}
