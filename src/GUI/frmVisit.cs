/*
 * Runs one customer visit on a small-screen device and records what was done in a shared visit
 * object. The constructor loads the customer, trims the operations menu according to settings,
 * permissions and the route, and clones the visit into a separate back-order visit that it hands
 * back through a ref parameter. Each menu handler opens a child form (order grid, payment grid,
 * shelf data, dispatch, checklist and others), keeps many of them in fields so that reopening
 * shows the same data, and turns the dialog result into flags and list IDs on the visit. Payments
 * update the customer balance and the payment document numbers. Finishing the visit checks, in
 * order, the mobile signature, the SMS approval, the shelf-data rules, and then either the
 * non-sale reason or the checklist rules, before setting DialogResult to OK. Every repaint calls
 * RefreshItems, which reloads the customer and rebuilds the done-tasks text from the visit flags.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using bravaNia.DTO;
using bravaNia.DB;
using bravaNia.Utils;

using bravaNia.src.GUI;
using bravaNia.src.DTO;

namespace bravaNia.GUI
{
    /// <summary>
    /// A modal visit screen. The caller passes the visit in and gets the back-order visit back
    /// through the constructor's ref parameter, then reads the visit flags after the dialog closes
    /// with DialogResult.OK.
    /// </summary>
    public class frmVisit : Form
    {

        //Controls
        private System.Windows.Forms.Label lblCustomer;

        /// <summary>
        /// Built in code by InitializeMyComponent rather than by the designer; a click opens the
        /// help text for this screen.
        /// </summary>
        private FancyButton btnHelp;

        /// <summary>
        /// Created on each "customer info" click and disposed as soon as its dialog returns, so it
        /// holds a value only while that dialog is open.
        /// </summary>
        public frmCustomerInfo custDefForm = null;
        /// <summary>
        /// Kept between openings while the checklist dialog returns OK. miFinish_Click runs its
        /// checklist rules only while this is null, and reads the answers from it when it exists,
        /// so a kept form skips that check.
        /// </summary>
        public frmCheckList checkListForm = null;

        /// <summary>
        /// Points to the shared grid held in Common.orderGridForm, not to a new form. It is loaded
        /// once per visit screen; later openings reuse it, and UnloadData is called around each
        /// dialog.
        /// </summary>
        public frmOrderGrid orderForm = null;
        public frmOrderGrid orderReturnForm = null;
        public frmOrderGrid invoiceForm = null;
        public frmOrderGrid invoiceReturnForm = null;
        /// <summary>
        /// Kept while the shelf dialog returns OK and disposed otherwise. miFinish_Click reads its
        /// dtProducts table, and RefreshItems lists shelf data as done whenever it is not null.
        /// </summary>
        public frmInstore instoreForm = null;
        /// <summary>
        /// Made by the first payment click or by the payment that follows an invoice, then reused.
        /// A row count above zero in its dtPaymentDetails means a payment was taken; the SMS gate,
        /// RefreshItems and IsAnyPaymentDone all test this.
        /// </summary>
        public frmPaymentGrid paymentGridForm = null;
        /// <summary>
        /// Problem, activity and task forms follow one pattern: the form is built on first use,
        /// kept while its dialog returns OK, and set back to null on any other result.
        /// </summary>
        public frmProblem problemForm = null;
        public frmInstoreActivity activityForm = null;
        public frmTask taskForm = null;
        public frmPhoto photoForm = null;
        /// <summary>
        /// Kept while the note dialog returns OK; its text then becomes visit.Reason.
        /// </summary>
        public frmNewNote newNote = null;
        /// <summary>
        /// Built once and reused; SetValues gives it the current order, visit and payment data
        /// before each showing.
        /// </summary>
        public frmMobileSign mobileSignForm = null;
        public frmPartialBond partialBondForm = null;
        /// <summary>
        /// Dispatch and back-dispatch forms are built once and never reset. A cancelled dialog
        /// deletes the list from the database but keeps the form.
        /// </summary>
        public frmDispatch dispatchForm = null;
        public frmDispatch backDispatchForm = null;

        /// <summary>
        /// Static request flag set from outside this class. Load clears it before opening the order
        /// grid, so the request is used up by one visit screen.
        /// </summary>
        public static bool ShowOrderForm;
        /// <summary>
        /// Static request like ShowOrderForm, for the payment grid. Load clears it in the same way
        /// before opening the payment dialog.
        /// </summary>
        public static bool ShowPaymentForm;

        /// <summary>
        /// When true, Load opens the order grid at once, before any other start-up step.
        /// </summary>
        private bool isMultiOrderPage;
        /// <summary>
        /// Both SMS flags are set only by SmsConfirm_Click. miFinish_Click reads them to decide
        /// whether the finish menu is enabled again after it hands off to SMS confirmation.
        /// </summary>
        private bool isSmsApproved; // Onaylandıysa true ...
        private bool isSmsCancelled; // Onaylama iptal edildiyse true 
        /// <summary>
        /// Set after the first automatic payment-after-invoice attempt, whether or not the user
        /// paid, so the attempt happens at most once per visit screen.
        /// </summary>
        private bool isPaymentTriggered;
        /// <summary>
        /// Set to true by miPayment_Click when the payment grid returns OK with a payment taken.
        /// </summary>
        public bool VisitPayment; //Kaydetme işleminden payment kaydedilmediyse false kaydedildiyse true olan boolean.

        // Variables
        private DB.clsDB DB;

        /// <summary>
        /// Bit-tested in SalesForbiddenInInstore; see the worked values there.
        /// </summary>
        private int RouteType;
        /// <summary>
        /// Reloaded from the database on every repaint by RefreshItems, so other handlers see the
        /// latest balance.
        /// </summary>
        private DTO.clsCustomer customer;
        /// <summary>
        /// Set to customer when a payment is saved through the Yes path. After that, new payment
        /// grids take the customer and balance from this object instead of from customer.
        /// </summary>
        private DTO.clsCustomer oldcustomer;
        private bool savebalance;
        /// <summary>
        /// The same object the caller passed in. Handlers write flags, list IDs, the reason and
        /// timings into it, and the caller reads them after the dialog closes.
        /// </summary>
        private DTO.clsVisit visit;
        /// <summary>
        /// A clone of visit with its own UniqueId. Back-order results go here and are saved next to
        /// the main visit by DB.saveVisit.
        /// </summary>
        private DTO.clsVisit visitbackorder;
        /// <summary>
        /// Taken from visit.CustomerID in the constructor, and used to reload customer and for
        /// several lookups.
        /// </summary>
        private int customerID;

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem miFinish;
        private System.Windows.Forms.MenuItem miOptions;
        private System.Windows.Forms.MenuItem miOrder;
        private System.Windows.Forms.MenuItem miBackOrder;
        private System.Windows.Forms.MenuItem miPayment;
        private System.Windows.Forms.MenuItem miInstore;
        private System.Windows.Forms.MenuItem miSurvey;
        private System.Windows.Forms.MenuItem miRouteDay;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblPower;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblDone;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.MenuItem miOrderNotes;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem miPayments;
        private System.Windows.Forms.Label lblCustomerBalance;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.MenuItem miInstoreLine;
        private System.Windows.Forms.MenuItem miCalc;
        private System.Windows.Forms.MenuItem miProblem;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem miActivity;
        private System.Windows.Forms.MenuItem miTask;
        private System.Windows.Forms.MenuItem miCheckList;
        private System.Windows.Forms.MenuItem miPhoto;
        private System.Windows.Forms.Panel pnButtons;
        private System.Windows.Forms.MenuItem miGPS;
        private System.Windows.Forms.MenuItem miNewNote;

        private System.Windows.Forms.MenuItem miMobileSign;
        private System.Windows.Forms.MenuItem miCustDef;
        private System.Windows.Forms.MenuItem miCustomerStatement;
        private System.Windows.Forms.MenuItem miCustomerStatementPreview;
        private System.Windows.Forms.MenuItem miCustomerStatementPrint;
        private System.Windows.Forms.MenuItem miPartialBond;
        private System.Windows.Forms.MenuItem miSmsConfirm;
        private System.Windows.Forms.MenuItem miDispatch;
        private System.Windows.Forms.MenuItem miBackDispatch;
        private string customerName = null;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Built on the first back-order click and reused. ClearBackOrderForm disposes it when the
        /// visit finishes or is reported as a non-sale.
        /// </summary>
        private bravaNia.src.GUI.frmBackOrder frmBackOrder;

        /// <summary>
        /// Copies of the payment grid's figures. SetPaymentValues fills them after each payment
        /// dialog, and they are written back into the grid before it is shown again, so these
        /// fields and the grid stay in step.
        /// </summary>
        private double paymentOrder;
        private double paymentBalance;
        private double paymentTotal;
        private double paymentPaid;
        private double paymentReleased;
        private double paymentRiskLimit;
        private double paymentMinPayment;

        /// <summary>
        /// Steps run in a fixed order. Designer controls come first, because InitializeMyComponent
        /// edits those menu items. DB, RouteType and customerID come next, because
        /// SalesForbiddenInInstore uses them during menu trimming. The customer is loaded
        /// afterwards for the mobile-signature check, and the back-order clone is made last.
        /// </summary>
        public frmVisit(bravaNia.DB.clsDB DB, string customerName, DTO.clsVisit visit, int routeType, ref DTO.clsVisit clsbackorder, bool IsMultiOrderPage)
        {
            // Reset to the default cursor at the end of the constructor, once loading and cloning
            // are done.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            customerID = visit.CustomerID;
            this.DB = DB;
            RouteType = routeType;

            // Must run after DB, RouteType and customerID are assigned: both its menu trimming and
            // PutShortcutButtons call SalesForbiddenInInstore, which reads those fields.
            InitializeMyComponent();

            // Runs after InitializeMyComponent has set miOrder to the "issue order" text, so with
            // OrderState -1 this invoice caption is the one that stays.
            if ( bravaNia.Utils.Settings.OrderState == -1 )
            {
                miOrder.Text = Utils.Resource.Get("frmVisit.invoice");
            }

            // The Contains guard is there because InitializeMyComponent may already have removed
            // miBackOrder, for example when HasBackOrder is off, sales are forbidden, or the mode
            // is instore-only.
            if (!bravaNia.Utils.Settings.CanBackOrder)
            {
                if (miOptions.MenuItems.Contains(miBackOrder)) miOptions.MenuItems.Remove(miBackOrder);
            }

            if (!bravaNia.Utils.Settings.CanBackDispatch)
            {
                miOptions.MenuItems.Remove(miBackDispatch);
            }

            // The customer is loaded only here, after menu set-up. RefreshItems reloads it on each
            // paint.
            customer = DB.getCustomer(customerID);

            bool signingPhone = customer.HasSigningPhone;

            // Mobile signature is offered only when a service address is configured and the
            // customer has a signing phone. miFinish_Click tests the same two conditions before it
            // asks for a signature.
            if (String.IsNullOrEmpty(bravaNia.Utils.Settings.MobileSignServiceAddress) || !signingPhone)
            {
                miOptions.MenuItems.Remove(miMobileSign);
            }

            this.customerName = customerName;
            this.visit = visit;
            // The photo lists are emptied before the clone below is made, so both visits start
            // with no photos. miPhoto_Click and RefreshItems read these lists.
            visit.InstoreCategoryFilenames.Clear();
            visit.InstoreCategoryIds.Clear();
            visit.filenames.Clear();

            // Shows the external code in brackets before the name; for example, ExtCode "C12" and
            // name "Shop" give "(C12) Shop".
            this.lblCustomer.Text = "(" + this.customer.ExtCode + ") " + customerName;
            // Copied onto the visit before cloning, so the back-order visit carries the same main
            // ID. The shelf-data queries in miFinish_Click also use customer.MainID.
            visit.CustomerMainID = this.customer.MainID;

            // Cloned after the photo lists are cleared and the main ID is set, so the back-order
            // visit inherits both. A fresh GUID gives it a UniqueId different from the main
            // visit's.
            this.visitbackorder = (DTO.clsVisit)visit.CloneClass();
            this.visitbackorder.UniqueId = System.Guid.NewGuid().ToString();
            // Hands the back-order visit to the caller through the ref parameter; this field and
            // the caller then refer to the same object.
            clsbackorder = this.visitbackorder;
            Cursor.Current = Cursors.Default;
            // Assigned here and read in Load, which runs after the constructor has finished.
            this.isMultiOrderPage = IsMultiOrderPage;
        }

        /// <summary>
        /// Returns true only when permission 73 is "0", shelf data is enabled, RouteType has the 8
        /// bit set but is not exactly 255, and the database reports a shelf route for this
        /// customer. For example, RouteType 9 (8|1) passes the bit test; 255 also contains the 8
        /// bit but is excluded on its own; 4 fails the bit test.
        /// </summary>
        private bool SalesForbiddenInInstore()
        {
            if (Settings.GetPermission(73).Equals("0"))
            {
                // The conditions are tested left to right with short-circuit &&, so
                // DB.HasInstoreRoute is queried only after the cheaper setting and RouteType
                // checks have passed.
                if ((RouteType & 8) > 0 && Settings.HasInstore && RouteType != 255 && DB.HasInstoreRoute(customerID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// First removes menu items according to settings and permissions, then adds the help and
        /// shortcut buttons, then sets the captions from resources. Captions are also set on items
        /// that were already removed, which has no visible effect. Several removals check Contains
        /// first because an earlier step may already have taken the same item out.
        /// </summary>
        private void InitializeMyComponent()
        {
            // MenuItems

            miInstore.Text = Settings.InstoreRouteText;

            // With OrderState 1 the dispatch item is removed. miDispatch_Click also acts only when
            // OrderState is -1.
            if(bravaNia.Utils.Settings.OrderState == 1)
            {
                miOptions.MenuItems.Remove(miDispatch);
            }

            // AllowPayment controls two items: past payments here and taking a payment at 211. The
            // shortcut payment button in PutShortcutButtons uses the same setting.
            if (!bravaNia.Utils.Settings.AllowPayment)
            {
                miOptions.MenuItems.Remove(miPayments);
            }

            if (bravaNia.Utils.Settings.ShowOnlyAllRoute)
            {
                miOptions.MenuItems.Remove(miRouteDay);
            }

            if (!bravaNia.Utils.Settings.AllowCustomerStatement)
            {
                miOptions.MenuItems.Remove(miCustomerStatement);
            }

            if (!bravaNia.Utils.Settings.AllowPayment)
            {
                miOptions.MenuItems.Remove(miPayment);
            }

            if (!bravaNia.Utils.Settings.HasSurvey)
            {
                miOptions.MenuItems.Remove(miSurvey);
            }

            if (!bravaNia.Utils.Settings.HasBackOrder)
            {
                miOptions.MenuItems.Remove(miBackOrder);
            }

            if (!bravaNia.Utils.Settings.HasCheckList)
            {
                miOptions.MenuItems.Remove(miCheckList);
            }

            if (!bravaNia.Utils.Settings.HasPartialBond)
            {
                miOptions.MenuItems.Remove(miPartialBond);
            }

            // Without shelf data, every shelf-related item and its separator are removed. In
            // instore-only mode the account statement and SMS confirmation are also removed; the
            // statement may already be gone through AllowCustomerStatement, hence the Contains
            // check.
            if (!bravaNia.Utils.Settings.HasInstore)
            {
                miOptions.MenuItems.Remove(miInstoreLine);
                miOptions.MenuItems.Remove(miInstore);
                miOptions.MenuItems.Remove(miProblem);
                miOptions.MenuItems.Remove(miActivity);
                miOptions.MenuItems.Remove(miTask);
                miOptions.MenuItems.Remove(miNewNote);

                if (Settings.InstoreOnly)
                {
                    if (miOptions.MenuItems.Contains(miCustomerStatement)) miOptions.MenuItems.Remove(miCustomerStatement);
                    miOptions.MenuItems.Remove(miSmsConfirm);
                }
            }
            else
            {
                // Each of these permission codes hides one shelf-related item when it returns "0".
                // The checklist removal is guarded because HasCheckList may already have removed
                // it.
                if (Settings.GetPermission(69).Equals("0"))
                    miOptions.MenuItems.Remove(miInstore);
                if (Settings.GetPermission(70).Equals("0"))
                    miOptions.MenuItems.Remove(miActivity);
                if (Settings.GetPermission(71).Equals("0"))
                    miOptions.MenuItems.Remove(miTask);
                if (Settings.GetPermission(72).Equals("0"))
                    miOptions.MenuItems.Remove(miProblem);
                if (Settings.GetPermission(74).Equals("0"))
                    if (miOptions.MenuItems.Contains(miCheckList)) miOptions.MenuItems.Remove(miCheckList);

                // When sales are forbidden on this shelf route, every sales item is removed:
                // order, back order, payment, past payments and dispatch. Most are guarded because
                // earlier settings may already have removed them.
                if (SalesForbiddenInInstore())
                {
                    miOptions.MenuItems.Remove(miOrder);
                    if (miOptions.MenuItems.Contains(miBackOrder)) miOptions.MenuItems.Remove(miBackOrder);
                    if (miOptions.MenuItems.Contains(miPayment)) miOptions.MenuItems.Remove(miPayment);
                    if (miOptions.MenuItems.Contains(miPayments)) miOptions.MenuItems.Remove(miPayments);
                    if (miOptions.MenuItems.Contains(miDispatch)) miOptions.MenuItems.Remove(miDispatch);
                }

                // Instore-only mode hides the same sales items plus the account statement and SMS
                // confirmation, and also hides the balance labels. RefreshItems likewise skips the
                // balance text in this mode.
                if (Settings.InstoreOnly)
                {
                    if (miOptions.MenuItems.Contains(miOrder)) miOptions.MenuItems.Remove(miOrder);
                    if (miOptions.MenuItems.Contains(miBackOrder)) miOptions.MenuItems.Remove(miBackOrder);
                    if (miOptions.MenuItems.Contains(miPayment)) miOptions.MenuItems.Remove(miPayment);
                    if (miOptions.MenuItems.Contains(miPayments)) miOptions.MenuItems.Remove(miPayments);
                    if (miOptions.MenuItems.Contains(miCustomerStatement)) miOptions.MenuItems.Remove(miCustomerStatement);
                    miOptions.MenuItems.Remove(miSmsConfirm);
                    if (miOptions.MenuItems.Contains(miDispatch)) miOptions.MenuItems.Remove(miDispatch);

                    // Hiding label8 and lblCustomerBalance keeps the balance off screen;
                    // RefreshItems still runs for the other labels.
                    this.label8.Visible = false;
                    this.lblCustomerBalance.Visible = false;
                }
            }

            // Placed at a fixed position and added after the designer controls, so it is not part
            // of the designer layout.
            btnHelp = new FancyButton();
            btnHelp.Location = new Point(218, 272);
            btnHelp.Size = new Size(20, 20);
            // The image is read from a resource stream embedded in the running assembly under the
            // given name.
            btnHelp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.help.gif"));
            btnHelp.Click += new EventHandler(this.btnHelp_Click);
            this.Controls.Add(btnHelp);

            // Called after the menu trimming, but it decides for itself which buttons to add from
            // the settings and SalesForbiddenInInstore, not from the remaining menu items.
            PutShortcutButtons();

            // Labels


            miOptions.Text = Utils.Resource.Get("frmVisit.operations");
            // This caption is replaced with the invoice text in the constructor when OrderState is
            // -1.
            miOrder.Text = Utils.Resource.Get("frmVisit.issueorder");

            // The back-order caption follows the same OrderState -1 choice that RefreshItems uses
            // for the done-tasks text.
            if (bravaNia.Utils.Settings.OrderState == -1)
            {
                miBackOrder.Text = Utils.Resource.Get("frmVisit.backorder2");
            }
            else
            {
                miBackOrder.Text = Utils.Resource.Get("frmVisit.backorder1");
            }
            miPayment.Text = Utils.Resource.Get("frmVisit.payment");
            miPartialBond.Text = Utils.Resource.Get("frmVisit.partialbond");
            miInstore.Text = Utils.Resource.Get("frmVisit.shelfinfo");
            miCustDef.Text = Utils.Resource.Get("frmVisit.showcustomerinfo");
            miSurvey.Text = Utils.Settings.SurveyCaption;
            miMobileSign.Text = Utils.Resource.Get("frmVisit.mobilesignature");
            miRouteDay.Text = Utils.Resource.Get("frmVisit.routedays");
            miOrderNotes.Text = Utils.Resource.Get("frmVisit.pastnotes");
            miPayments.Text = Utils.Resource.Get("frmVisit.pastpayments");
            miNewNote.Text = Utils.Resource.Get("frmVisit.newnote");
            miProblem.Text = Utils.Resource.Get("frmVisit.problem");
            miActivity.Text = Utils.Resource.Get("frmVisit.activity");
            miTask.Text = Utils.Resource.Get("frmVisit.task");
            miCheckList.Text = Utils.Settings.ChecklistCaption;
            miCalc.Text = Utils.Resource.Get("frmVisit.calculator");
            miPhoto.Text = Utils.Resource.Get("frmVisit.photograph");
            miGPS.Text = Utils.Resource.Get("frmVisit.takegps");
            miFinish.Text = Utils.Resource.Get("frmVisit.endvisit");

            label1.Text = Utils.Resource.Get("frmVisit.visitstarttime");
            label3.Text = Utils.Resource.Get("frmVisit.date");
            lblDate.Text = Utils.Resource.Get("frmVisit.date");
            // Stays empty until the first paint, when RefreshItems fills in the visit start time.
            lblStartTime.Text = "";
            label5.Text = Utils.Resource.Get("frmVisit.powerstatus");
            lblDone.Text = Utils.Resource.Get("frmVisit.none");
            label6.Text = Utils.Resource.Get("frmVisit.donetasks");
            miSmsConfirm.Text = Utils.Resource.Get("frmVisit.SmsConfirm");

            this.label8.Text = Utils.Resource.Get("frmVisit.customerbalance");
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container when present, then the base form, then writes a log
        /// line. The logging runs for both disposing and finalizer calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            Common.Log("frmVisit disposed");
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCustomer = new System.Windows.Forms.Label();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miOptions = new System.Windows.Forms.MenuItem();
            this.miOrder = new System.Windows.Forms.MenuItem();
            this.miBackOrder = new System.Windows.Forms.MenuItem();
            this.miPayment = new System.Windows.Forms.MenuItem();
            this.miDispatch = new System.Windows.Forms.MenuItem();
            this.miBackDispatch = new System.Windows.Forms.MenuItem();
            this.miPartialBond = new System.Windows.Forms.MenuItem();
            this.miInstore = new System.Windows.Forms.MenuItem();
            this.miCustDef = new System.Windows.Forms.MenuItem();
            this.miCustomerStatement = new System.Windows.Forms.MenuItem();
            this.miCustomerStatementPreview = new System.Windows.Forms.MenuItem();
            this.miCustomerStatementPrint = new System.Windows.Forms.MenuItem();
            this.miSurvey = new System.Windows.Forms.MenuItem();
            this.miMobileSign = new System.Windows.Forms.MenuItem();
            this.miSmsConfirm = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miRouteDay = new System.Windows.Forms.MenuItem();
            this.miOrderNotes = new System.Windows.Forms.MenuItem();
            this.miPayments = new System.Windows.Forms.MenuItem();
            this.miNewNote = new System.Windows.Forms.MenuItem();
            this.miInstoreLine = new System.Windows.Forms.MenuItem();
            this.miProblem = new System.Windows.Forms.MenuItem();
            this.miActivity = new System.Windows.Forms.MenuItem();
            this.miTask = new System.Windows.Forms.MenuItem();
            this.miCheckList = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.miCalc = new System.Windows.Forms.MenuItem();
            this.miPhoto = new System.Windows.Forms.MenuItem();
            this.miGPS = new System.Windows.Forms.MenuItem();
            this.miFinish = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblPower = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblDone = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblCustomerBalance = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pnButtons = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblCustomer
            // 
            this.lblCustomer.BackColor = System.Drawing.SystemColors.Info;
            this.lblCustomer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCustomer.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblCustomer.Location = new System.Drawing.Point(3, 4);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(234, 60);
            this.lblCustomer.Text = "1\r\n2\r\n3\r\n4";
            this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miOptions);
            this.mainMenu.MenuItems.Add(this.miFinish);
            // 
            // miOptions
            // 
            this.miOptions.MenuItems.Add(this.miOrder);
            this.miOptions.MenuItems.Add(this.miBackOrder);
            this.miOptions.MenuItems.Add(this.miPayment);
            this.miOptions.MenuItems.Add(this.miDispatch);
            this.miOptions.MenuItems.Add(this.miBackDispatch);
            this.miOptions.MenuItems.Add(this.miPartialBond);
            this.miOptions.MenuItems.Add(this.miInstore);
            this.miOptions.MenuItems.Add(this.miCustDef);
            this.miOptions.MenuItems.Add(this.miCustomerStatement);
            this.miOptions.MenuItems.Add(this.miSurvey);
            this.miOptions.MenuItems.Add(this.miMobileSign);
            this.miOptions.MenuItems.Add(this.miSmsConfirm);
            this.miOptions.MenuItems.Add(this.menuItem1);
            this.miOptions.MenuItems.Add(this.miRouteDay);
            this.miOptions.MenuItems.Add(this.miOrderNotes);
            this.miOptions.MenuItems.Add(this.miPayments);
            this.miOptions.MenuItems.Add(this.miNewNote);
            this.miOptions.MenuItems.Add(this.miInstoreLine);
            this.miOptions.MenuItems.Add(this.miProblem);
            this.miOptions.MenuItems.Add(this.miActivity);
            this.miOptions.MenuItems.Add(this.miTask);
            this.miOptions.MenuItems.Add(this.miCheckList);
            this.miOptions.MenuItems.Add(this.menuItem3);
            this.miOptions.MenuItems.Add(this.miCalc);
            this.miOptions.MenuItems.Add(this.miPhoto);
            this.miOptions.MenuItems.Add(this.miGPS);
            this.miOptions.Text = "İşlemler";
            // 
            // miOrder
            // 
            this.miOrder.Text = "Sipariş Al";
            this.miOrder.Click += new System.EventHandler(this.miOrder_Click);
            // 
            // miBackOrder
            // 
            this.miBackOrder.Text = "İade Sipariş";
            this.miBackOrder.Click += new System.EventHandler(this.miBackOrder_Click);
            // 
            // miPayment
            // 
            this.miPayment.Text = "Tahsilat";
            this.miPayment.Click += new System.EventHandler(this.miPayment_Click);
            // 
            // miDispatch
            // 
            this.miDispatch.Text = "İrsaliye";
            this.miDispatch.Click += new System.EventHandler(this.miDispatch_Click);
            // 
            // miBackDispatch
            // 
            this.miBackDispatch.Text = "İade İrsaliye";
            this.miBackDispatch.Click += new System.EventHandler(this.miBackDispatch_Click);
            // 
            // miPartialBond
            // 
            this.miPartialBond.Text = "Parçalı Senet Kapatma";
            this.miPartialBond.Click += new System.EventHandler(this.miPartialBond_Click);
            // 
            // miInstore
            // 
            this.miInstore.Text = "Raf Bilgileri";
            this.miInstore.Click += new System.EventHandler(this.miInstore_Click);
            // 
            // miCustDef
            // 
            this.miCustDef.Text = "Müşteri Bilgilerini Gör";
            this.miCustDef.Click += new System.EventHandler(this.miCustDef_Click);
            // 
            // miCustomerStatement
            // 
            this.miCustomerStatement.MenuItems.Add(this.miCustomerStatementPreview);
            this.miCustomerStatement.MenuItems.Add(this.miCustomerStatementPrint);
            this.miCustomerStatement.Text = "Müşteri Cari Hesap";
            // 
            // miCustomerStatementPreview
            // 
            this.miCustomerStatementPreview.Text = "Gör";
            this.miCustomerStatementPreview.Click += new System.EventHandler(this.miCustomerStatementPreview_Click);
            // 
            // miCustomerStatementPrint
            // 
            this.miCustomerStatementPrint.Text = "Yazdır";
            this.miCustomerStatementPrint.Click += new System.EventHandler(this.miCustomerStatementPrint_Click);
            // 
            // miSurvey
            // 
            this.miSurvey.Text = "Anket Yap";
            this.miSurvey.Click += new System.EventHandler(this.miSurvey_Click);
            // 
            // miMobileSign
            // 
            this.miMobileSign.Text = "Mobil İmza";
            this.miMobileSign.Click += new System.EventHandler(this.miMobileSign_Click);
            // 
            // miSmsConfirm
            // 
            this.miSmsConfirm.Text = "Sms Onay";
            this.miSmsConfirm.Click += new System.EventHandler(this.SmsConfirm_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miRouteDay
            // 
            this.miRouteDay.Text = "Rota Günleri";
            this.miRouteDay.Click += new System.EventHandler(this.miRouteDay_Click);
            // 
            // miOrderNotes
            // 
            this.miOrderNotes.Text = "Geçmiş Notlar";
            this.miOrderNotes.Click += new System.EventHandler(this.miOrderNotes_Click);
            // 
            // miPayments
            // 
            this.miPayments.Text = "Geçmiş Tahsilatlar";
            this.miPayments.Click += new System.EventHandler(this.miPayments_Click);
            // 
            // miNewNote
            // 
            this.miNewNote.Text = "Yeni Not";
            this.miNewNote.Click += new System.EventHandler(this.miNewNote_Click);
            // 
            // miInstoreLine
            // 
            this.miInstoreLine.Text = "-";
            // 
            // miProblem
            // 
            this.miProblem.Text = "Problem";
            this.miProblem.Click += new System.EventHandler(this.miProblem_Click);
            // 
            // miActivity
            // 
            this.miActivity.Text = "Aktivite";
            this.miActivity.Click += new System.EventHandler(this.miActivity_Click);
            // 
            // miTask
            // 
            this.miTask.Text = "Görev";
            this.miTask.Click += new System.EventHandler(this.miTask_Click);
            // 
            // miCheckList
            // 
            this.miCheckList.Text = "Checklist";
            this.miCheckList.Click += new System.EventHandler(this.miCheckList_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // miCalc
            // 
            this.miCalc.Text = "Hesap Makinası";
            this.miCalc.Click += new System.EventHandler(this.miCalc_Click);
            // 
            // miPhoto
            // 
            this.miPhoto.Text = "Fotoğraf Çek";
            this.miPhoto.Click += new System.EventHandler(this.miPhoto_Click);
            // 
            // miGPS
            // 
            this.miGPS.Text = "GPS Koordinat Al";
            this.miGPS.Click += new System.EventHandler(this.miGPS_Click);
            // 
            // miFinish
            // 
            this.miFinish.Text = "Ziyareti Bitir";
            this.miFinish.Click += new System.EventHandler(this.miFinish_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 20);
            this.label1.Text = "Ziyaret Başlangıcı";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(3, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 20);
            this.label3.Text = "Tarih";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(119, 100);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(113, 20);
            this.lblDate.Text = "Tarih";
            // 
            // lblStartTime
            // 
            this.lblStartTime.Location = new System.Drawing.Point(119, 83);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(125, 16);
            this.lblStartTime.Text = "Ziyaret Başlangıcı";
            // 
            // lblPower
            // 
            this.lblPower.Location = new System.Drawing.Point(119, 117);
            this.lblPower.Name = "lblPower";
            this.lblPower.Size = new System.Drawing.Size(113, 20);
            this.lblPower.Text = "%100";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(3, 117);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 20);
            this.label5.Text = "Pil Durumu";
            // 
            // lblDone
            // 
            this.lblDone.Location = new System.Drawing.Point(3, 151);
            this.lblDone.Name = "lblDone";
            this.lblDone.Size = new System.Drawing.Size(235, 48);
            this.lblDone.Text = "Hiçbiri\r\n";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(3, 134);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 20);
            this.label6.Text = "Yapılan İşlemler";
            // 
            // lblCustomerBalance
            // 
            this.lblCustomerBalance.Location = new System.Drawing.Point(119, 66);
            this.lblCustomerBalance.Name = "lblCustomerBalance";
            this.lblCustomerBalance.Size = new System.Drawing.Size(125, 16);
            this.lblCustomerBalance.Text = "0";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label8.Location = new System.Drawing.Point(3, 66);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(115, 20);
            this.label8.Text = "Müşteri Bakiyesi";
            // 
            // pnButtons
            // 
            this.pnButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnButtons.Location = new System.Drawing.Point(0, 234);
            this.pnButtons.Name = "pnButtons";
            this.pnButtons.Size = new System.Drawing.Size(240, 34);
            // 
            // frmVisit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.pnButtons);
            this.Controls.Add(this.lblCustomerBalance);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblDone);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblStartTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCustomer);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmVisit";
            this.Text = "Focus";
            this.Load += new System.EventHandler(this.frmCustMain_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmVisit_Paint);
            this.ResumeLayout(false);
        }
        #endregion

        #region GUI event handlers
        private void btnGoOrder_Click(object sender, EventArgs e)
        {
        }

        private void btnOrderReturn_Click(object sender, EventArgs e)
        {
        }
        private void btnInstore_Click(object sender, EventArgs e)
        {
        }
        private void btnGoCustDef_Click(object sender, EventArgs e)
        {
        }

        private void btnGoCustRoute_Click(object sender, EventArgs e)
        {
        }

        private void btnGoSurvey_Click(object sender, EventArgs e)
        {
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Start-up actions run in this order: the multi-order page, SMS menu state, automatic GPS,
        /// the pending order request, the pending payment request, and the open shelf-task count.
        /// </summary>
        private void frmCustMain_Load(object sender, EventArgs e)
        {
            // On a multi-order page the order grid opens at once. With MultipleOrder set and
            // HotSell off, miOrder_Click ends by calling miFinish_Click, so the visit can finish
            // before Load returns.
            if (isMultiOrderPage)
            {
                miOrder_Click(null, null);
            }

            // SMS confirmation is usable when either approval setting is on. The menu item may
            // already have been removed for instore-only set-ups; enabling it then has no visible
            // effect.
            if (Settings.GetApprovedSmsFromCustomer || Settings.GetSmsMandatory)
            {
                miSmsConfirm.Enabled = true;
            }
            else
            {
                miSmsConfirm.Enabled = false;
            }
           
            // Opens the GPS dialog at visit start; miGPS_Click stores how long it took in
            // visit.TimerVisitFindGPS.
            if (Settings.TriggerGPSOnVisitStart)
            {
                miGPS_Click(null, null);
            }

            // The request is honoured only when sales are allowed on this route. The flag is
            // cleared before the dialog opens, so the request cannot repeat.
            if (ShowOrderForm && !SalesForbiddenInInstore())
            {
                ShowOrderForm = false;
                miOrder_Click(null, null);
            }

            // After the payment dialog the visit form is shown and brought to the front again, so
            // it is on top once the modal payment form closes.
            if (ShowPaymentForm && !SalesForbiddenInInstore())
            {
                ShowPaymentForm = false;
                miPayment_Click(null, null);
                Show();
                BringToFront();
            }

            // Counts shelf tasks for this customer and reports the count through the formatted
            // resource text; with no rows nothing is shown.
            DataTable instoreTasksTable = DB.getInstoreTasksTable(customer);
            if (instoreTasksTable.Rows.Count > 0)
            {
                MessageBox.Show(String.Format(Utils.Resource.Get("frmVisit.youhavextasks"), instoreTasksTable.Rows.Count));
            }

        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            frmHelp.Display("bravaNia.text.help_frmcustoldvisit.txt");
        }

        #region menu handlers

        /// <summary>
        /// The permission that is checked depends on OrderState: -1 needs the invoice permission,
        /// any other value needs the order permission. Without it a message is shown and nothing
        /// changes.
        /// </summary>
        public void miOrder_Click(object sender, EventArgs e)
        {
            if (Settings.OrderState == -1)
            {
                if (!visit.BoolHasPermissionInvoice)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
            }
            else
            {
                if (!visit.BoolHasPermissionOrder)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
            }

            Cursor.Current = Cursors.WaitCursor;
            // Opening the order grid clears any earlier signature from the visit. IsSigned becomes
            // false, so miFinish_Click asks for a signature again when signing applies.
            visit.IsSigned = false;
            visit.SignedData = null;
            visit.SignHashCode = null;
            visit.SigningPhone = null;
            // On the first opening the shared grid is emptied and loaded for this customer.
            // visit.TimerOrderGridLoad stores the elapsed tick count; for example, ticks 10000
            // before and 10450 after store 450.
            if (orderForm == null)
            {
                orderForm = bravaNia.Utils.Common.orderGridForm;
                orderForm.UnloadData();
                int tick = System.Environment.TickCount;
                // The out-of-route flag is true only when CustomerOutOfRoute equals 1. The payment
                // flag is true only when a payment grid exists and reports HasPayment, and the
                // paid amount is 0 when there is no payment grid.
                orderForm.LoadData(DB, customer, false, visit.CustomerOutOfRoute == 1,
                    visit, (paymentGridForm != null && paymentGridForm.HasPayment), paymentGridForm==null ? 0 : paymentGridForm.paymentPaid);
                visit.TimerOrderGridLoad = System.Environment.TickCount - tick;
            }
            else
            {
                // On later openings the grid has already been loaded once, so it is only unloaded
                // again before showing, and LoadData is not repeated.
                orderForm.UnloadData();
            }
            Cursor.Current = Cursors.Default;
            DialogResult dialogResult = Utils.Common.ShowDialog(orderForm);
            // OK keeps the order. boolHasSavedOrder is set only when the send box is unchecked;
            // miFinish_Click's SMS gate skips an order that is only saved.
            if (dialogResult == DialogResult.OK)
            {
                if (!orderForm.IsSendChecked) visit.boolHasSavedOrder = true;
                visit.boolHasOrder = true;
                visit.OrderListID = orderForm.OrderListId;
                visit.BoolSent = orderForm.IsSent();

                // Shelf data entered inside the order grid is recorded on the visit with its own
                // list ID. The cancel branch does the same, so that data is kept even when the
                // order is dropped.
                if (orderForm.HasInstoreDataEntered)
                {
                    visit.Boolhasorderinstore = true;
                    visit.Orderinstorelistid = orderForm.OrderInstoreListId;
                }
                else
                {
                    visit.Boolhasorderinstore = false;
                }



               
                // The automatic payment after an invoice needs HotSell and
                // TriggerPaymentAfterInvoice, and must not have run before. Inside, it also needs
                // no payment rows yet and the send box checked.
                if (Settings.TriggerPaymentAfterInvoice && Settings.HotSell && !isPaymentTriggered)
                {
                    if (!IsAnyPaymentDone() && orderForm.IsSendChecked)
                    {
                        double orderTotalNetAmount = 0;
                        bool isPrintVAT = false;
                        if (orderForm != null){
                            orderTotalNetAmount = Convert.ToDouble(orderForm.totalNet);
                            isPrintVAT = false;
                        }

                        // GetPaymentDetails builds the amount, document number and date from the
                        // saved order list.
                        clsPaymentAfterInvoice paymentDetails = GetPaymentDetails(orderForm.OrderListId);
                        frmPaymentAfterInvoice paymentPrint = new frmPaymentAfterInvoice(DB, paymentDetails);
                        DialogResult paymentRes = Common.ShowDialog(paymentPrint);
                        // On OK an existing payment grid first gets the stored figures back and is
                        // reset with the current balance and order net total; then the invoice
                        // payment is applied and the normal payment dialog opens through
                        // miPayment_Click.
                        if (paymentRes == DialogResult.OK)
                        {
                            if (paymentGridForm != null)
                            {
                                paymentGridForm.paymentOrder = paymentOrder;
                                paymentGridForm.paymentBalance = paymentBalance;
                                paymentGridForm.paymentTotal = paymentTotal;
                                paymentGridForm.paymentPaid = paymentPaid;
                                paymentGridForm.paymentReleased = paymentReleased;
                                paymentGridForm.paymentRiskLimit = paymentRiskLimit;
                                paymentGridForm.paymentMinPayment = paymentMinPayment;
                                paymentGridForm.SetValues(paymentBalance, orderTotalNetAmount, isPrintVAT);
                                paymentGridForm.DoPaymentAfterInvoice(paymentDetails);
                                miPayment_Click(null, null);
                            }
                            else
                            {
                                // A new grid takes the customer and balance from oldcustomer when
                                // a payment was already saved, otherwise from customer.
                                paymentGridForm = new frmPaymentGrid(DB, oldcustomer == null ? customer : oldcustomer, oldcustomer == null ? customer.Balance : oldcustomer.Balance, orderTotalNetAmount, isPrintVAT);
                                paymentGridForm.DoPaymentAfterInvoice(paymentDetails);
                                miPayment_Click(null, null);
                            }
                        }
                        // Set even when the payment dialog was cancelled, so a second OK on the
                        // order grid does not offer the payment again.
                        isPaymentTriggered = true;
                    }
                }
            }
            else
            {
                // Any result other than OK drops the order: the flags and list ID are cleared and
                // the order list is deleted. The false argument is the one used for orders;
                // miBackOrder_Click passes true.
                visit.boolHasOrder = false;
                visit.OrderListID = 0;
                DB.deleteOrder(orderForm.OrderListId, false);

                if (orderForm.HasInstoreDataEntered)
                {
                    visit.Boolhasorderinstore = true;
                    visit.Orderinstorelistid = orderForm.OrderInstoreListId;
                }
                else
                {
                    visit.Boolhasorderinstore = false;
                }
            }
            // The grid's note becomes the visit reason whatever the dialog result, and the grid is
            // unloaded afterwards. A later new note or non-sale reason overwrites this value.
            visit.Reason = orderForm.GetNote();
            orderForm.UnloadData();

            // With MultipleOrder set and HotSell off, each order ends the visit at once; miFinish
            // is passed as the sender.
            if (Settings.MultipleOrder && !Settings.HotSell)
            {
                miFinish_Click(miFinish, null);
            }
        }

        /// <summary>
        /// As with orders, the permission depends on OrderState: -1 checks the back-invoice
        /// permission, other values check the back-order permission.
        /// </summary>
        private void miBackOrder_Click(object sender, EventArgs e)
        {
            if (Settings.OrderState == -1)
            {
                if (!visit.BoolHasPermissionBackInvoice)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
            }
            else
            {
                if (!visit.BoolHasPermissionBackOrder)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
            }

            // The form is built once per visit screen; later clicks reuse it until
            // ClearBackOrderForm disposes it.
            if (frmBackOrder == null)
            {
                Common.PushCursor(Cursors.WaitCursor);
                frmBackOrder = new src.GUI.frmBackOrder(customer, visitbackorder);
            }
            // The dialog opens only when the form reports a back-order reason; otherwise the click
            // does nothing.
            if (frmBackOrder.HasBackOrderReason)
            {
                DialogResult dialogResult = Common.ShowDialog(frmBackOrder);
                // OK records the back order on the clone and also sets boolHasBorder on the main
                // visit, which is what RefreshItems reads for the done-tasks text.
                if (dialogResult == DialogResult.OK)
                {
                    visitbackorder.boolHasBorder = true;
                    visitbackorder.BOrderListID = frmBackOrder.OrderListId;
                    visitbackorder.BoolSent = frmBackOrder.IsSent();

                    visit.boolHasBorder = true;
                }
                else
                {
                    // Any other result, Abort included, clears both flags and deletes the list
                    // with the back-order argument true.
                    visitbackorder.boolHasBorder = false;
                    visit.boolHasBorder = false;
                    DB.deleteOrder(frmBackOrder.OrderListId, true);
                }
                // The note is stored on the back-order visit, not the main visit, before the form
                // is unloaded.
                visitbackorder.Reason = frmBackOrder.GetNote();

                frmBackOrder.UnloadData();

                // Abort also ends the visit. By this point the back order has already been deleted
                // and its flags cleared.
                if (dialogResult == DialogResult.Abort)
                {
                    miFinish_Click(miFinish, null);
                }
            }
        }

        /// <summary>
        /// Copies the seven figures out of the payment grid; the pushes before each reopening copy
        /// them back in. It expects paymentGridForm to exist, and every caller runs it right after
        /// that grid's dialog.
        /// </summary>
        private void SetPaymentValues()
        {
            paymentOrder = paymentGridForm.paymentOrder;
            paymentBalance = paymentGridForm.paymentBalance;
            paymentTotal = paymentGridForm.paymentTotal;
            paymentPaid = paymentGridForm.paymentPaid;
            paymentReleased = paymentGridForm.paymentReleased;
            paymentRiskLimit = paymentGridForm.paymentRiskLimit;
            paymentMinPayment = paymentGridForm.paymentMinPayment;
        }

        /// <summary>
        /// Has three outcomes. Yes saves the visit and the payment and moves the document number;
        /// OK with a payment taken lowers the balance and marks the visit; anything else only keeps
        /// the grid figures.
        /// </summary>
        private void miPayment_Click(object sender, EventArgs e)
        {
            if (!visit.BoolHasPermissionPayment)
            {
                MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                return;
            }

            // Any signature is cleared, as when the order grid opens.
            double orderTotalNetAmount = 0;
            visit.IsSigned = false;
            visit.SignedData = null;
            visit.SignHashCode = null;
            visit.SigningPhone = null;
            // Without an order grid the payment starts with a zero net total and the VAT print
            // flag true; once an order grid exists, its net total is used and the flag becomes
            // false.
            bool isPrintVAT = true;
            if (orderForm != null)
            {
                orderTotalNetAmount = Convert.ToDouble(orderForm.totalNet);
                isPrintVAT = false;
            }
            // The first opening builds the grid from oldcustomer when set, otherwise from
            // customer. Later openings restore the stored figures and call SetValues with the
            // stored balance and the current net total.
            if (paymentGridForm == null) {
                paymentGridForm = new frmPaymentGrid(DB, oldcustomer == null ? customer : oldcustomer, oldcustomer == null ? customer.Balance : oldcustomer.Balance, orderTotalNetAmount, isPrintVAT);
            }
            else
            {
                paymentGridForm.paymentOrder = paymentOrder;
                paymentGridForm.paymentBalance = paymentBalance;
                paymentGridForm.paymentTotal = paymentTotal;
                paymentGridForm.paymentPaid = paymentPaid;
                paymentGridForm.paymentReleased = paymentReleased;
                paymentGridForm.paymentRiskLimit = paymentRiskLimit;
                paymentGridForm.paymentMinPayment = paymentMinPayment;
                paymentGridForm.SetValues(paymentBalance, orderTotalNetAmount, isPrintVAT);
            }
            DialogResult dialogResult = Common.ShowDialog(paymentGridForm);
            // Yes saves and leaves. The visit gets a finish time such as "2024-03-05 14:07:09", is
            // saved with the back-order visit, and then the payment rows are saved.
            if (dialogResult == DialogResult.Yes) // kaydedip çık butonu basılırsa gelen return type
            {
                this.Show();
                SetPaymentValues();
                // From here on, new payment grids are built from this customer object and its
                // balance.
                oldcustomer = customer;
                visit.FinishTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                DB.saveVisit(visit, true, visitbackorder, null);

                DB.savePayment(paymentGridForm, visit);

                // Sums the amounts of rows that affect the balance. A row counts when
                // EffectBalance is 1, or when that column cannot be read, because the empty catch
                // keeps the default true. For example, rows 100 (1), 50 (0) and 30 (no column)
                // give 130.
                double paymentTotalAmount = 0;

                for (int i = 0; i < paymentGridForm.dtPaymentDetails.Rows.Count; i++)
                {
                    DataRow paymentRow = paymentGridForm.dtPaymentDetails.Rows[i];
                    bool effectBalance = true;
                    try
                    {
                        effectBalance = ((int)paymentRow["EffectBalance"] == 1);
                    }
                    catch{}

                    if (effectBalance)
                    {
                        paymentTotalAmount += (double)paymentRow["Amount"];
                    }
                }

                // Writes a transaction from the old balance to the new one; with balance 500 and
                // payments 130 the new balance is 370.
                DB.insertPaymentTransactionTable(visit.CustomerID, customer.Balance, paymentTotalAmount, -1, customer.Balance - paymentTotalAmount,
                    visit.ID, 2, paymentGridForm.DocumentNo,visit==null ? 0 : visit.ID,null, bravaNia.DB.clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
                // The same total is then subtracted from the stored customer balance.
                DB.UpdateBalance(visit.CustomerID, paymentTotalAmount, "-", null);

                // Payment receipts are printed only when PrintPaymentAfterVisit is on and
                // OrderState is -1; printing errors are swallowed, and the page count decides how
                // many document numbers are used.
                if (Settings.PrintPaymentAfterVisit && Settings.OrderState == -1)
                {
                    Printer pp = new Printer();
                    try
                    {
                        pp.SetPrinterToPayment(DB, Common.GetPaymentDesignFile(), visit.ID);
                        pp.Prepare_ForPocketPc(false);
                        pp.Print_ForPocketPc(Settings.PaymentPort, true);
                    }
                    catch { }
                    // A receipt that could not be prepared has no pages and still uses one
                    // number, as the order and dispatch prints do.
                    if (pp.PageCount == 0) pp.PageCount = 1;

                    // The last number used is the current number plus the pages minus one; for
                    // example, current 40 with 3 pages gives 42. That number, with the prefix and
                    // postfix around it, is stored on the payment detail rows of this visit.
                    long lastPaymentPaperNo = (long)DB.GetDocumentCurrentNo(2) + pp.PageCount - 1;

                    DB.UpdateDocumentEndNo("tblPaymentDetail", "VisitID", (DB.GetDocumentPrePostFix(2, "Prefix")).ToString()
                        + lastPaymentPaperNo.ToString()
                        + (DB.GetDocumentPrePostFix(2, "Postfix")).ToString(), visit.ID, (DB.GetDocumentPrePostFix(2, "Prefix")).ToString(), (DB.GetDocumentPrePostFix(2, "Postfix")).ToString());

                    // The counter then moves past every page printed; in the example above it goes
                    // from 40 to 43.
                    DB.UpdateDocumentCurrentNo(2, DB.GetDocumentCurrentNo(2) + pp.PageCount);
                }
                else
                {
                    // Without printing, the current number itself is stored as the end number, and
                    // the counter moves on by exactly one; for example, 40 is stored and the
                    // counter becomes 41.
                    long lastPaymentPaperNo = (long)DB.GetDocumentCurrentNo(2);

                    DB.UpdateDocumentEndNo("tblPaymentDetail", "VisitID", (DB.GetDocumentPrePostFix(2, "Prefix")).ToString()
                        + lastPaymentPaperNo.ToString()
                        + (DB.GetDocumentPrePostFix(2, "Postfix")).ToString(), visit.ID, (DB.GetDocumentPrePostFix(2, "Prefix")).ToString(), (DB.GetDocumentPrePostFix(2, "Postfix")).ToString());

                    DB.UpdateDocumentCurrentNo(2, DB.GetDocumentCurrentNo(2) + 1);
                }
                

                // Resetting these grid values means a later order-grid load sees no pending
                // payment, and a later OK from this grid counts only a newly taken payment.
                paymentGridForm.CurrentDialogResult = DialogResult.Cancel;
                paymentGridForm.HasPayment = false;
            }
            else if (dialogResult == DialogResult.OK && paymentGridForm.HasPayment) // ödeme al butonu ile kaydedip gelen return type
            {
                // The OK path sums the amounts with the same EffectBalance rule as the Yes path,
                // then lowers the balance by that total and marks VisitPayment.
                double paymentTotalAmount = 0;

                for (int i = 0; i < paymentGridForm.dtPaymentDetails.Rows.Count; i++)
                {
                    DataRow paymentRow = paymentGridForm.dtPaymentDetails.Rows[i];
                    bool effectBalance = true;
                    try
                    {
                        effectBalance = ((int)paymentRow["EffectBalance"] == 1);
                    }
                    catch { }

                    if (effectBalance)
                    {
                        paymentTotalAmount += (double)paymentRow["Amount"];
                    }
                }

                SetPaymentValues();
                DB.UpdateBalance(visit.CustomerID, paymentTotalAmount, "-",null);
                // Only set here; the grid's two dialog-result values are both set to Abort right
                // after.
                VisitPayment = true;
                paymentGridForm.CurrentDialogResult = DialogResult.Abort;
                paymentGridForm.DialogResult = DialogResult.Abort;
            }
            else
            {
                // Cancel or an OK with no payment still stores the grid's figures, so the next
                // opening starts from them.
                SetPaymentValues();
            }

        }

        /// <summary>
        /// The form is kept while its dialog returns OK. Any other result disposes it and clears
        /// boolHasInstore, which makes miFinish_Click take its database-only rule branch.
        /// </summary>
        private void miInstore_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Recorded before construction and passed to Common.ShowDialog, so the helper knows
            // whether the form was just created.
            bool instoreFormIsNull = instoreForm == null;
            if (instoreForm == null)
            {
                instoreForm = new frmInstore(DB, customer, this);
            }

            Cursor.Current = Cursors.Default;
            DialogResult dialogResult = Common.ShowDialog(instoreForm, instoreFormIsNull);
            if (dialogResult == DialogResult.OK)
            {
                visit.boolHasInstore = true;
            }
            else
            {
                visit.boolHasInstore = false;
                instoreForm.Dispose();
                instoreForm = null;
            }

        }

        /// <summary>
        /// A fresh read-only view each time; it is disposed right after, whatever the dialog
        /// result.
        /// </summary>
        private void miCustDef_Click(object sender, EventArgs e)
        {
            custDefForm = new frmCustomerInfo(DB, customer, false, false, true, false);
            DialogResult dialogResult = Common.ShowDialog(custDefForm);

            custDefForm.Dispose();
            custDefForm = null;
        }

        /// <summary>
        /// boolHasSurvey is only ever set to true here. A later cancelled survey leaves an earlier
        /// success in place.
        /// </summary>
        private void miSurvey_Click(object sender, EventArgs e)
        {
            frmSurveyList surveyForm = new frmSurveyList(DB, customer.ID);
            DialogResult dialogResult = Common.ShowDialog(surveyForm);

            if (dialogResult == DialogResult.OK)
            {
                visit.boolHasSurvey = true;
            }

            surveyForm.Dispose();
            surveyForm = null;
        }

        /// <summary>
        /// The route-days window takes the customer name as its title and is disposed after
        /// closing.
        /// </summary>
        private void miRouteDay_Click(object sender, EventArgs e)
        {
            frmRoute routeForm = new frmRoute(DB, customer.ID, customer.MainID);
            routeForm.Text = customer.Name;
            Common.ShowDialog(routeForm);
            routeForm.Dispose();
        }

        /// <summary>
        /// The finish menu is disabled first so that repeated clicks cannot overlap, and each early
        /// return enables it again. The steps are: optional mobile signature, SMS gate, shelf-data
        /// rules, then either the non-sale reason or the checklist rules. Only DialogResult = OK at
        /// the end closes the form.
        /// </summary>
        private void miFinish_Click(object sender, EventArgs e)
        {
            miFinish.Enabled = false;
            DialogResult returnval = DialogResult.Yes;
            // mobile İmza - Mobile signature
            DialogResult dlg = DialogResult.Yes;
            // Asks for a signature when the customer has a signing phone, the visit is not yet
            // signed and a signing service is configured. The same address and phone checks decide
            // in the constructor whether the menu item exists.
            if (customer.HasSigningPhone && !visit.IsSigned && !String.IsNullOrEmpty(bravaNia.Utils.Settings.MobileSignServiceAddress))
            {
                dlg = MessageBox.Show(Resource.Get("frmVisit.doyouwanttosign"),Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
                if (dlg == DialogResult.No)
                {
                    // Answering No only skips the signature; the checks below decide whether the
                    // form closes.
                }
                else
                {
                    miMobileSign_Click(null, null);
                }
            }

            #region Onay yapılmalı
            // When SMS approval is mandatory and not yet given, it is required for an order that
            // is not just saved, or for any payment rows. In that case the user is sent to SMS
            // confirmation and this call returns.
            if (Settings.GetSmsMandatory)
            {
                if (!(visit.BoolHasSMSApprove) && !isSmsApproved)
                {
                    if ((visit.boolHasOrder && !(visit.boolHasSavedOrder)) || (paymentGridForm != null && paymentGridForm.dtPaymentDetails.Rows.Count > 0))
                    {
                        returnval = MessageBox.Show(Resource.Get("frmSms.NeedSmsConfirmation"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                        if (returnval == DialogResult.OK)
                        {
                            SmsConfirm_Click(null, null);
                            // After a Yes in SmsConfirm_Click, that method has already called
                            // miFinish_Click again, so this return only ends the outer call.
                            if (isSmsApproved || isSmsCancelled)
                            {
                                miFinish.Enabled = true;
                            }
                            return;
                        }
                    }
                }

            }
            #endregion


            // Shelf data was entered in this visit. Each form's rules are evaluated, and the first
            // rule that fails records that form's shortfall and stops its rules through break. All
            // shortfalls are then shown in one Yes/No question. A rule whose exit date has passed
            // blocks finishing outright. When boolHasInstore is true but instoreForm is null,
            // neither branch runs.
            if (visit.boolHasInstore)
            {
                if (instoreForm != null)
                {
                    // The form list and the rules for each form come from the database; rules are
                    // fetched per form ID for this customer.
                    DataTable dt = DB.getFormTable();
                    String InstoreMessage = "";
                    foreach (DataRow drRow in dt.Rows)
                    {
                        Int32 Id = (Int32)drRow["ID"];
                        String FormName = drRow["NAME"].ToString();
                        // Holds the first shortfall found for the current form; 0 means no rule of
                        // that form failed.
                        Int32 RestNotEnteredCount = 0;
                            
                        DataTable rulesTable = DB.GetInstoreRules(Id, customer);

                        if (rulesTable.Rows.Count > 0)
                        {
                            foreach (DataRow ruleRow in rulesTable.Rows)
                            {
                                // Starts at MaxValue so that a rule without a check-date type or
                                // duration fails the applicability test at 1328 and is skipped.
                                DateTime CheckDateValue = System.DateTime.MaxValue;

                                if (ruleRow["CheckDateType"] != DBNull.Value && ruleRow["CheckDateDuration"] != DBNull.Value)
                                {

                                    // Kontrol tarihi için hesaplama yapiliyor.
                                    if ((int)ruleRow["CheckDateType"] == 1)
                                    {
                                        // Type 1 counts in days: 0 gives today at midnight, and n
                                        // gives now plus n days with the current time kept.
                                        if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                        {
                                            CheckDateValue = System.DateTime.Today;
                                        }
                                        else
                                        {
                                            CheckDateValue = System.DateTime.Now.AddDays((int)ruleRow["CheckDateDuration"]);
                                        }
                                    }
                                    else if ((int)ruleRow["CheckDateType"] == 2)
                                    {
                                        if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                        {
                                            // CheckDateType 2 with duration 0 steps back to this
                                            // week's Monday and keeps the time of day. A Monday
                                            // stays, and a Sunday (DayOfWeek 0) goes back six days.
                                            if ((int)System.DateTime.Now.DayOfWeek > 1) // 1 pazartesi
                                            {
                                                CheckDateValue = System.DateTime.Now.AddDays(-((int)System.DateTime.Now.DayOfWeek - 1));
                                            }
                                            else
                                            {
                                                CheckDateValue = System.DateTime.Now.AddDays((int)System.DateTime.Now.DayOfWeek == 0 ? -6 : 0);
                                            }
                                        }
                                        else
                                        {
                                            // Type 2 with n weeks goes to now plus 7n days and
                                            // then back to Monday when the day is after Monday;
                                            // for example, a Wednesday one week on becomes the
                                            // Monday two days before it.
                                            CheckDateValue = System.DateTime.Now.AddDays(7 * (int)ruleRow["CheckDateDuration"]);
                                            if ((int)CheckDateValue.DayOfWeek > 1) // 1 pazartesi
                                            {
                                                CheckDateValue = CheckDateValue.AddDays(-((int)CheckDateValue.DayOfWeek - 1));
                                            }
                                        }
                                    }
                                    else if ((int)ruleRow["CheckDateType"] == 3)
                                    {
                                        // Type 3 counts in months: 0 gives the first of this month
                                        // at midnight (the 17th becomes the 1st), and n gives now
                                        // plus n months with day and time kept.
                                        if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                        {
                                            CheckDateValue = System.DateTime.Now.Date.AddDays(-(System.DateTime.Now.Date.Day - 1));
                                        }
                                        else
                                        {
                                            CheckDateValue = System.DateTime.Now.AddMonths((int)ruleRow["CheckDateDuration"]);
                                        }
                                    }
                                }

                                // Bilgilendirme tarihi için hesaplama yapiliyor.
                                DateTime NotificationDateValue = System.DateTime.MaxValue;
                                // The notification date is offset from the check date in days, in
                                // weeks moved back to Monday, or in months moved to the first of
                                // the month. For example, check date 1 May with type 3 and 1 gives
                                // 1 June. Left at MaxValue it never comes before now, so the rule
                                // does not apply.
                                if (ruleRow["NotificationDateType"] != DBNull.Value && ruleRow["NotificationDateDurationOmit"] != DBNull.Value)
                                {
                                    if ((int)ruleRow["NotificationDateType"] == 1)
                                    {
                                        NotificationDateValue = CheckDateValue.AddDays((int)ruleRow["NotificationDateDurationOmit"]);
                                    }
                                    else if ((int)ruleRow["NotificationDateType"] == 2)
                                    {
                                        NotificationDateValue = CheckDateValue.AddDays(7 * (int)ruleRow["NotificationDateDurationOmit"]);
                                        if ((int)NotificationDateValue.DayOfWeek > 1) // 1 pazartesi
                                        {
                                            NotificationDateValue = NotificationDateValue.AddDays(-((int)NotificationDateValue.DayOfWeek - 1));
                                        }
                                    }
                                    else if ((int)ruleRow["NotificationDateType"] == 3)
                                    {
                                        NotificationDateValue = CheckDateValue.AddMonths((int)ruleRow["NotificationDateDurationOmit"]);
                                        NotificationDateValue = NotificationDateValue.AddDays(-(NotificationDateValue.Day - 1));
                                    }
                                }

                                // The exit date uses the same offsets. Once it has passed, a
                                // shortfall blocks finishing with a message instead of asking
                                // Yes/No.
                                DateTime AllowExitDateValue = System.DateTime.MaxValue;
                                if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value)
                                {
                                    if ((int)ruleRow["AllowExitDateType"] == 1)
                                    {
                                        AllowExitDateValue = CheckDateValue.AddDays((int)ruleRow["AllowExitDateDuration"]);
                                    }
                                    else if ((int)ruleRow["AllowExitDateType"] == 2)
                                    {
                                        AllowExitDateValue = CheckDateValue.AddDays(7 * (int)ruleRow["AllowExitDateDuration"]);
                                        if ((int)AllowExitDateValue.DayOfWeek > 1) // 1 pazartesi
                                        {
                                            AllowExitDateValue = AllowExitDateValue.AddDays(-((int)AllowExitDateValue.DayOfWeek - 1));
                                        }
                                    }
                                    else if ((int)ruleRow["AllowExitDateType"] == 3)
                                    {
                                        AllowExitDateValue = CheckDateValue.AddMonths((int)ruleRow["AllowExitDateDuration"]);
                                        AllowExitDateValue = AllowExitDateValue.AddDays(-(AllowExitDateValue.Day - 1));
                                    }
                                }


                                // A rule applies only after its notification date has passed and
                                // when a check date was computed.
                                if (System.DateTime.Now > NotificationDateValue && CheckDateValue != System.DateTime.MaxValue)
                                {
                                    // O gun veri girilmemis instore sayfası tespit ediliyor.
                                    
                                    String ProductsInString = ruleRow["ProductIn"] != DBNull.Value ? ((string)ruleRow["ProductIn"]) : String.Empty;
                                    // ProductIn values end up in ProductGroupsInFilters and are
                                    // matched against product IDs; ProductGroupIn values end up in
                                    // ProductsInFilters and are matched against GroupID.
                                    String ProductGroupsInString = ruleRow["ProductGroupIn"] != DBNull.Value ? ((string)ruleRow["ProductGroupIn"]) : String.Empty;

                                    String[] ProductGroupIn = null, ProductGroupsIn = null;
                                    if (ProductsInString.Length > 0)
                                    {
                                        ProductGroupIn = ProductsInString.Split('|');
                                    }
                                    if (ProductGroupsInString.Length > 0)
                                    {
                                        ProductGroupsIn = ProductGroupsInString.Split('|');
                                    }

                                    // Only pipe-separated pieces that parse as long are kept,
                                    // joined with commas; for example "12|x|7|" becomes "12,7".
                                    // Only these numeric lists are put into the query text below.
                                    String ProductGroupsInFilters = "";
                                    if (ProductGroupIn != null)
                                    {
                                        foreach (String ProdGroup in ProductGroupIn)
                                        {
                                            long parsedId;
                                            if (ProdGroup.Length > 0 && long.TryParse(ProdGroup, out parsedId))
                                                ProductGroupsInFilters += parsedId + ",";
                                        }
                                        ProductGroupsInFilters = ProductGroupsInFilters.TrimEnd(',');
                                    }

                                    String ProductsInFilters = "";
                                    if (ProductGroupsIn != null)
                                    {
                                        foreach (String ProdId in ProductGroupsIn)
                                        {
                                            long parsedId;
                                            if (ProdId.Length > 0 && long.TryParse(ProdId, out parsedId))
                                                ProductsInFilters += parsedId + ",";
                                        }
                                        ProductsInFilters = ProductsInFilters.TrimEnd(',');
                                    }

                                    // "0" takes the place of an empty list so each IN clause has a
                                    // value. The total is the number of listed products plus the
                                    // group products that are not already listed; for example,
                                    // products 5|6 and group 3 holding 6, 7 and 8 give 2 + 2 = 4.
                                    object TotalCount = DB.ExecuteScalar("SELECT COUNT(*) FROM tblProduct WHERE ID IN (" + (ProductGroupsInFilters.Length > 0 ? ProductGroupsInFilters : "0") + ")");
                                    DataTable ProdIdsForGroups = DB.getDataTable("SELECT ID FROM tblProduct WHERE GroupID IN (" + (ProductsInFilters.Length > 0 ? ProductsInFilters : "0") + ")");
                                    DataRow[] ProdIdsForGroupsFiltered = ProdIdsForGroups.Select("ID NOT IN(" + (ProductGroupsInFilters.Length > 0 ? ProductGroupsInFilters : "0") + ")");

                                    String ProdIdsForGroupsFilteredString = "";
                                    Int32 TotalRecordsForProdCountCheck = 0;
                                    // COUNT(*) comes back as an object and is cast to int here
                                    // before it is added to the total.
                                    if (TotalCount != null)
                                    {
                                        TotalRecordsForProdCountCheck += (int)TotalCount;
                                    }
                                    if (ProdIdsForGroupsFiltered.Length > 0)
                                    {
                                        TotalRecordsForProdCountCheck += ProdIdsForGroupsFiltered.Length;
                                        foreach (DataRow Prod in ProdIdsForGroupsFiltered)
                                        {
                                            ProdIdsForGroupsFilteredString = ProdIdsForGroupsFilteredString + (Prod["ID"]).ToString() + ",";
                                        }
                                        ProdIdsForGroupsFilteredString = ProdIdsForGroupsFilteredString.TrimEnd(',');
                                    }

                                    // With neither list given, the total is every product row in
                                    // the shelf form.
                                    if (ProductGroupsInFilters.Length == 0 && ProductsInFilters.Length == 0)
                                    {
                                        TotalRecordsForProdCountCheck = instoreForm.dtProducts.Rows.Count;
                                    }

                                    // With a total of zero there is nothing to check, and the rule
                                    // adds no shortfall.
                                    if (TotalRecordsForProdCountCheck > 0)
                                    {
                                        // Loads the data already entered since the check date for
                                        // this customer's main ID and the rule's form heading.
                                        DataTable instoreData = DB.getInstoreDetails(CheckDateValue, customer.MainID, DB.GetHeadingID(Id, (int)ruleRow["InstoreFormHeadingID"]), ProductGroupsInFilters, ProductsInFilters);

                                        // Entered rows are limited to the listed products; without
                                        // a product list, "NOT IN (0)" keeps every row. The length
                                        // of rows is the entered count used by all the checks
                                        // below.
                                        DataRow[] rows = instoreData.Select(ProductGroupsInFilters.Length > 0 ? "ProductID IN (" + ProductGroupsInFilters + ")" : "ProductID NOT IN (0)"); // O gun girilmiş product ların idleri
                                        // The table is refilled with the group products only, and
                                        // then filtered down to those that have no entered data.
                                        ProdIdsForGroups.Clear();
                                        foreach (DataRow row in ProdIdsForGroupsFiltered)
                                        {
                                            DataRow nr = ProdIdsForGroups.NewRow();
                                            nr["ID"] = row["ID"];
                                            ProdIdsForGroups.Rows.Add(nr);
                                        }
                                        
                                        string ProductIdsEntered = "";
                                        foreach (DataRow row in rows)
                                        {
                                            ProductIdsEntered = ProductIdsEntered + (row["ProductId"]).ToString() + ",";
                                        }
                                        ProductIdsEntered = ProductIdsEntered.TrimEnd(',');

                                        ProdIdsForGroupsFiltered = ProdIdsForGroups.Select("ID NOT IN (" + (ProductIdsEntered.Length > 0 ? ProductIdsEntered : "0") + ")"); // O gun girilmemis urun bilgileri
                                        // When no group product is missing, the candidates become
                                        // every shelf-form product, limited to the listed products
                                        // when there is a product list.
                                        if (ProdIdsForGroupsFiltered.Length == 0)
                                        {
                                            ProdIdsForGroups.Clear();
                                            foreach (DataRow row in instoreForm.dtProducts.Rows)
                                            {
                                                DataRow nr = ProdIdsForGroups.NewRow();
                                                nr["ID"] = row["PRODUCT_ID"];
                                                ProdIdsForGroups.Rows.Add(nr);
                                            }

                                            if (ProductGroupsInFilters.Length == 0)
                                                ProdIdsForGroupsFiltered = ProdIdsForGroups.Select();
                                           
                                            else
                                                ProdIdsForGroupsFiltered = ProdIdsForGroups.Select("ID IN (" + ProductGroupsInFilters + ")");

                                        }
                                        
                                                                                    

                                        // When anything has been entered, the candidates are
                                        // copied into a fresh table and the entered IDs are
                                        // removed, which leaves only products still missing.
                                        DataTable allProducts = ProdIdsForGroups.Copy();

                                        if (ProductIdsEntered.Length > 0)
                                        {
                                            allProducts.Clear();

                                            foreach (DataRow row in ProdIdsForGroupsFiltered)
                                            {
                                                DataRow nr = allProducts.NewRow();
                                                nr["ID"] = row["ID"];
                                                allProducts.Rows.Add(nr);
                                            }

                                            ProdIdsForGroupsFiltered = allProducts.Select("ID NOT IN (" + (ProductIdsEntered.Length > 0 ? ProductIdsEntered : "0") + ")");
                                        }
                                        
                                        
                                        // A rule with an omit count first checks the required
                                        // minimum; for example, required 10 with 7 entered gives a
                                        // shortfall of 3. Past the exit date this blocks
                                        // finishing; otherwise the shortfall is recorded and the
                                        // form's remaining rules are skipped.
                                        if (ruleRow["NotificationProductCountOmit"] != DBNull.Value)
                                        {
                                            if (ruleRow["ValidationProductCount"] != DBNull.Value && rows.Length < (int)ruleRow["ValidationProductCount"])
                                            {
                                                if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                                {
                                                    Cursor.Current = Cursors.Default;
                                                    MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış.");
                                                    miFinish.Enabled = true;
                                                    return;
                                                }
                                                RestNotEnteredCount = (int)ruleRow["ValidationProductCount"] - rows.Length;
                                                break;
                                            }

                                            // Shortfalls below the omit count are ignored; for
                                            // example, a total of 20 with 18 entered leaves 2,
                                            // which is under an omit count of 3, so the rule is
                                            // skipped.
                                            if (TotalRecordsForProdCountCheck - rows.Length < (int)ruleRow["NotificationProductCountOmit"])
                                            {
                                                continue;
                                            }

                                            // O gün Veri girilmemiş olan product listesi çekiliyor
                                            String HeadingName = DB.GetHeadingName(Id, (int)ruleRow["InstoreFormHeadingID"]);
                                            // The heading name is matched against the captions of
                                            // the shelf-form columns to find the column name. A
                                            // product counts as missing when its cell in that
                                            // column is DBNull.
                                            String HeadingValue = "";
                                            foreach (DataColumn col in instoreForm.dtProducts.Columns)
                                            {
                                                if (col.Caption.Equals(HeadingName))
                                                {
                                                    HeadingValue = col.ColumnName;
                                                    break;
                                                }
                                            }

                                            List<DataRow> datarows = new List<DataRow>();

                                            foreach (DataRow row in ProdIdsForGroupsFiltered)
                                            {
                                                DataRow[] dtrws = instoreForm.dtProducts.Select("PRODUCT_ID = " + (row["ID"]).ToString());
                                                if (dtrws.Length > 0 && dtrws[0][HeadingValue] == DBNull.Value)
                                                {
                                                    datarows.Add(row);
                                                }
                                            }

                                            // With no empty cells under the heading, the rule
                                            // passes and the next rule is tried.
                                            if (datarows.Count <= 0)
                                            {
                                                continue;
                                            }

                                            // Missing products past the exit date block finishing;
                                            // otherwise their count is recorded and the form's
                                            // remaining rules are skipped.
                                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                            {
                                                Cursor.Current = Cursors.Default;
                                                MessageBox.Show(datarows.Count.ToString() + " üründe bilgi toplanmamış.");
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                            RestNotEnteredCount = datarows.Count;
                                            break;
                                        }
                                        else if (ruleRow["ValidationProductCount"] != DBNull.Value && rows.Length < (int)ruleRow["ValidationProductCount"])
                                        {
                                            // Without an omit count the required minimum is
                                            // checked first, in the same way as in the omit
                                            // branch.
                                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                            {
                                                Cursor.Current = Cursors.Default;
                                                MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış.");
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                            RestNotEnteredCount = (int)ruleRow["ValidationProductCount"] - rows.Length;
                                            break;
                                        }
                                        else
                                        {
                                            // O gün Veri girilmemiş olan product listesi çekiliyor
                                            if (TotalRecordsForProdCountCheck - rows.Length > 0)
                                            {
                                                // Without a minimum, any gap between the total and
                                                // the entered count leads to the same per-heading
                                                // empty-cell check, and the heading name is included
                                                // in the blocking message.
                                                String HeadingName = DB.GetHeadingName(Id, (int)ruleRow["InstoreFormHeadingID"]);
                                                String HeadingValue = "";
                                                foreach (DataColumn col in instoreForm.dtProducts.Columns)
                                                {
                                                    if (col.Caption.Equals(HeadingName))
                                                    {
                                                        HeadingValue = col.ColumnName;
                                                        break;
                                                    }
                                                }

                                                List<DataRow> datarows = new List<DataRow>();

                                                foreach (DataRow row in ProdIdsForGroupsFiltered)
                                                {
                                                    DataRow[] dtrws = instoreForm.dtProducts.Select("PRODUCT_ID = " + (row["ID"]).ToString());
                                                    if (dtrws.Length > 0 && dtrws[0][HeadingValue] == DBNull.Value)
                                                    {
                                                        datarows.Add(row);
                                                    }
                                                }
                                                if (datarows.Count > 0)
                                                {
                                                    if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                                    {
                                                        Cursor.Current = Cursors.Default;
                                                        MessageBox.Show(datarows.Count.ToString() + " üründe " + HeadingName + " bilgisi toplanmamış.");
                                                        miFinish.Enabled = true;
                                                        return;
                                                    }
                                                    RestNotEnteredCount = datarows.Count;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            
                            }

                            // Appends one sentence per form that has a shortfall, naming the form
                            // and the count of products without data.
                            if (RestNotEnteredCount > 0)
                            {
                                InstoreMessage = InstoreMessage + " " + FormName + " formunda " + RestNotEnteredCount + " üründe bilgi toplanmamış.";
                            }

                        }
                    }
                    // A single Yes/No covers every form. No keeps the visit open; Yes continues to
                    // the order checks.
                    if (InstoreMessage.Length > 0)
                    {
                        Cursor.Current = Cursors.Default;
                        if (DialogResult.No == MessageBox.Show(InstoreMessage + " Çıkmak istediğinizden emin misinz ?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1))
                        {
                            miFinish.Enabled = true;
                            return;
                        }
                    }

                }
            }
            else
            {
                // Shelf data was not entered in this visit, so the same date rules are evaluated
                // against the database alone. Each failing rule asks at once, or blocks after its
                // exit date, and checking goes on to the next rule instead of stopping at the
                // first failure for a form.
                DataTable dt = DB.getFormTable();
                foreach (DataRow drRow in dt.Rows)
                {
                    Int32 Id = (Int32)drRow["ID"];

                    DataTable rulesTable = DB.GetInstoreRules(Id, customer);

                    if (rulesTable.Rows.Count > 0)
                    {
                        foreach (DataRow ruleRow in rulesTable.Rows)
                        {
                            // The check, notification and exit dates are computed exactly as in
                            // the branch above, with MaxValue again meaning that the rule does not
                            // apply.
                            DateTime CheckDateValue = System.DateTime.MaxValue;
                            if (ruleRow["CheckDateType"] != DBNull.Value && ruleRow["CheckDateDuration"] != DBNull.Value)
                            {

                                // Kontrol tarihi için hesaplama yapiliyor.
                                if ((int)ruleRow["CheckDateType"] == 1)
                                {
                                    if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                    {
                                        CheckDateValue = System.DateTime.Today;
                                    }
                                    else
                                    {
                                        CheckDateValue = System.DateTime.Now.AddDays((int)ruleRow["CheckDateDuration"]);
                                    }
                                }
                                else if ((int)ruleRow["CheckDateType"] == 2)
                                {
                                    if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                    {
                                        if ((int)System.DateTime.Now.DayOfWeek > 1) // 1 pazartesi
                                        {
                                            CheckDateValue = System.DateTime.Now.AddDays(-((int)System.DateTime.Now.DayOfWeek - 1));
                                        }
                                        else
                                        {
                                            CheckDateValue = System.DateTime.Now.AddDays((int)System.DateTime.Now.DayOfWeek == 0 ? -6 : 0);
                                        }
                                    }
                                    else
                                    {
                                        CheckDateValue = System.DateTime.Now.AddDays(7 * (int)ruleRow["CheckDateDuration"]);
                                        if ((int)CheckDateValue.DayOfWeek > 1) // 1 pazartesi
                                        {
                                            CheckDateValue = CheckDateValue.AddDays(-((int)CheckDateValue.DayOfWeek - 1));
                                        }
                                    }
                                }
                                else if ((int)ruleRow["CheckDateType"] == 3)
                                {
                                    if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                                    {
                                        CheckDateValue = System.DateTime.Now.Date.AddDays(-(System.DateTime.Now.Date.Day - 1));
                                    }
                                    else
                                    {
                                        CheckDateValue = System.DateTime.Now.AddMonths((int)ruleRow["CheckDateDuration"]);
                                    }
                                }
                            }

                            // Bilgilendirme tarihi için hesaplama yapiliyor.
                            DateTime NotificationDateValue = System.DateTime.MaxValue;
                            if (ruleRow["NotificationDateType"] != DBNull.Value && ruleRow["NotificationDateDurationOmit"] != DBNull.Value)
                            {
                                if ((int)ruleRow["NotificationDateType"] == 1)
                                {
                                    NotificationDateValue = CheckDateValue.AddDays((int)ruleRow["NotificationDateDurationOmit"]);
                                }
                                else if ((int)ruleRow["NotificationDateType"] == 2)
                                {
                                    NotificationDateValue = CheckDateValue.AddDays(7 * (int)ruleRow["NotificationDateDurationOmit"]);
                                    if ((int)NotificationDateValue.DayOfWeek > 1) // 1 pazartesi
                                    {
                                        NotificationDateValue = NotificationDateValue.AddDays(-((int)NotificationDateValue.DayOfWeek - 1));
                                    }
                                }
                                else if ((int)ruleRow["NotificationDateType"] == 3)
                                {
                                    NotificationDateValue = CheckDateValue.AddMonths((int)ruleRow["NotificationDateDurationOmit"]);
                                    NotificationDateValue = NotificationDateValue.AddDays(-(NotificationDateValue.Day - 1));
                                }
                            }

                            DateTime AllowExitDateValue = System.DateTime.MaxValue;
                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value)
                            {
                                if ((int)ruleRow["AllowExitDateType"] == 1)
                                {
                                    AllowExitDateValue = CheckDateValue.AddDays((int)ruleRow["AllowExitDateDuration"]);
                                }
                                else if ((int)ruleRow["AllowExitDateType"] == 2)
                                {
                                    AllowExitDateValue = CheckDateValue.AddDays(7 * (int)ruleRow["AllowExitDateDuration"]);
                                    if ((int)AllowExitDateValue.DayOfWeek > 1) // 1 pazartesi
                                    {
                                        AllowExitDateValue = AllowExitDateValue.AddDays(-((int)AllowExitDateValue.DayOfWeek - 1));
                                    }
                                }
                                else if ((int)ruleRow["AllowExitDateType"] == 3)
                                {
                                    AllowExitDateValue = CheckDateValue.AddMonths((int)ruleRow["AllowExitDateDuration"]);
                                    AllowExitDateValue = AllowExitDateValue.AddDays(-(AllowExitDateValue.Day - 1));
                                }
                            }

                            if (System.DateTime.Now > NotificationDateValue && CheckDateValue != System.DateTime.MaxValue)
                            {
                                // O gun veri girilmemis instore sayfası tespit ediliyor.

                                // O gun üzerine veri girilmiş ürünler çekiliyor.
                                String ProductsInString = ruleRow["ProductIn"] != DBNull.Value ? ((string)ruleRow["ProductIn"]) : String.Empty;
                                // The two pipe lists are parsed the same way: ProductIn values
                                // become product IDs and ProductGroupIn values become group IDs.
                                String ProductGroupsInString = ruleRow["ProductGroupIn"] != DBNull.Value ? ((string)ruleRow["ProductGroupIn"]) : String.Empty;

                                String[] ProductGroupIn = null, ProductGroupsIn = null;
                                if (ProductsInString.Length > 0)
                                {
                                    ProductGroupIn = ProductsInString.Split('|');
                                }
                                if (ProductGroupsInString.Length > 0)
                                {
                                    ProductGroupsIn = ProductGroupsInString.Split('|');
                                }

                                String ProductGroupsInFilters = "";
                                if (ProductGroupIn != null)
                                {
                                    foreach (String ProdGroup in ProductGroupIn)
                                    {
                                        long parsedId;
                                        if (ProdGroup.Length > 0 && long.TryParse(ProdGroup, out parsedId))
                                            ProductGroupsInFilters += parsedId + ",";
                                    }
                                    ProductGroupsInFilters = ProductGroupsInFilters.TrimEnd(',');
                                }

                                String ProductsInFilters = "";
                                if (ProductGroupsIn != null)
                                {
                                    foreach (String ProdId in ProductGroupsIn)
                                    {
                                        long parsedId;
                                        if (ProdId.Length > 0 && long.TryParse(ProdId, out parsedId))
                                            ProductsInFilters += parsedId + ",";
                                    }
                                    ProductsInFilters = ProductsInFilters.TrimEnd(',');
                                }

                                object TotalCount = DB.ExecuteScalar("SELECT COUNT(*) FROM tblProduct WHERE ID IN (" + (ProductGroupsInFilters.Length > 0 ? ProductGroupsInFilters : "0") + ")");
                                DataTable ProdIdsForGroups = DB.getDataTable("SELECT ID FROM tblProduct WHERE GroupID IN (" + (ProductsInFilters.Length > 0 ? ProductsInFilters : "0") + ")");
                                DataRow[] ProdIdsForGroupsFiltered = ProdIdsForGroups.Select("ID NOT IN(" + (ProductGroupsInFilters.Length > 0 ? ProductGroupsInFilters : "0") + ")");

                                String ProdIdsForGroupsFilteredString = "";
                                Int32 TotalRecordsForProdCountCheck = 0;
                                if (TotalCount != null)
                                {
                                    TotalRecordsForProdCountCheck += (int)TotalCount;
                                }
                                if (ProdIdsForGroupsFiltered.Length > 0)
                                {
                                    TotalRecordsForProdCountCheck += ProdIdsForGroupsFiltered.Length;
                                    foreach (DataRow Prod in ProdIdsForGroupsFiltered)
                                    {
                                        ProdIdsForGroupsFilteredString = ProdIdsForGroupsFilteredString + (Prod["ID"]).ToString() + ",";
                                    }
                                    ProdIdsForGroupsFilteredString = ProdIdsForGroupsFilteredString.TrimEnd(',');
                                }

                                // With neither list given, the database's shelf products for this
                                // customer give both the total and the product ID list that the
                                // entered rows are matched against.
                                if (ProductGroupsInFilters.Length == 0 && ProductsInFilters.Length == 0)
                                {
                                    DataTable products = DB.getInstoreProductsTable(customer);
                                    TotalRecordsForProdCountCheck = products.Rows.Count;
                                    foreach (DataRow row in products.Rows)
                                    {
                                        ProductGroupsInFilters = ProductGroupsInFilters + (row["ProductId"]).ToString() + ",";
                                    }
                                    ProductGroupsInFilters = ProductGroupsInFilters.TrimEnd(',');
                                }

                                // With a total of zero the rule is skipped and no question is
                                // shown.
                                if (TotalRecordsForProdCountCheck > 0)
                                {
                                    DataTable instoreData = DB.getInstoreDetails(CheckDateValue, customer.MainID, DB.GetHeadingID(Id, (int)ruleRow["InstoreFormHeadingID"]), ProductGroupsInFilters, ProductsInFilters);

                                    // With the product list filled at 1757, rows holds entered
                                    // data only for listed products; otherwise every row counts.
                                    DataRow[] rows = instoreData.Select(ProductGroupsInFilters.Length > 0 ? "ProductID IN (" + ProductGroupsInFilters + ")" : "ProductID NOT IN (0)"); // O gun girilmiş product ların idleri
                                    ProdIdsForGroups.Clear();
                                    foreach (DataRow row in ProdIdsForGroupsFiltered)
                                    {
                                        DataRow nr = ProdIdsForGroups.NewRow();
                                        nr["ID"] = row["ID"];
                                        ProdIdsForGroups.Rows.Add(nr);
                                    }
                                    string ProductIdsEntered = "";
                                    foreach (DataRow row in rows)
                                    {
                                        ProductIdsEntered = ProductIdsEntered + (row["ProductId"]).ToString() + ",";
                                    }
                                    ProductIdsEntered = ProductIdsEntered.TrimEnd(',');

                                    // The remaining candidates are computed here, but the
                                    // questions below use only the counts.
                                    ProdIdsForGroupsFiltered = ProdIdsForGroups.Select("ID NOT IN (" + (ProductIdsEntered.Length > 0 ? ProductIdsEntered : "0") + ")"); // O gun girilmemis urun bilgileri

                                    // With an omit count, two questions can appear for the same
                                    // rule: one for the required minimum, then one for missing
                                    // products once they reach the omit count. Any No, or an exit
                                    // date that has passed, keeps the visit open.
                                    if (ruleRow["NotificationProductCountOmit"] != DBNull.Value)
                                    {
                                        if (ruleRow["ValidationProductCount"] != DBNull.Value && rows.Length < (int)ruleRow["ValidationProductCount"])
                                        {
                                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                            {
                                                MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış.");
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                            else if (MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış. Çıkmak istediğinize emin misiniz?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                            {
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                        }

                                        // Missing products below the omit count skip only the
                                        // second question for this rule.
                                        if (TotalRecordsForProdCountCheck - rows.Length < (int)ruleRow["NotificationProductCountOmit"])
                                        {
                                            continue;
                                        }

                                        // Missing products are counted as the total minus the
                                        // entered rows; for example, 12 - 9 gives 3.
                                        if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                        {
                                            MessageBox.Show(TotalRecordsForProdCountCheck - rows.Length + " üründe bilgi toplanmamış.");
                                            miFinish.Enabled = true;
                                            return;
                                        }
                                        else if (MessageBox.Show(TotalRecordsForProdCountCheck - rows.Length + " üründe bilgi toplanmamış. Çıkmak istediğinize emin misiniz?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                        {
                                            miFinish.Enabled = true;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Without an omit count the minimum check comes first,
                                        // then any missing product at all leads to the second
                                        // question.
                                        if (ruleRow["ValidationProductCount"] != DBNull.Value && rows.Length < (int)ruleRow["ValidationProductCount"])
                                        {
                                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                            {
                                                MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış.");
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                            else if (MessageBox.Show((int)ruleRow["ValidationProductCount"] - rows.Length + " üründe bilgi toplanmamış. Çıkmak istediğinize emin misiniz?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                            {
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                        }

                                        // Any positive gap between the total and the entered count
                                        // leads to a question; past the exit date it blocks
                                        // finishing instead.
                                        if (TotalRecordsForProdCountCheck - rows.Length > 0)
                                        {
                                            if (ruleRow["AllowExitDateType"] != DBNull.Value && ruleRow["AllowExitDateDuration"] != DBNull.Value && System.DateTime.Now > AllowExitDateValue)
                                            {
                                                MessageBox.Show((TotalRecordsForProdCountCheck - rows.Length).ToString() + " üründe bilgi toplanmamış.");
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                            else if (MessageBox.Show((TotalRecordsForProdCountCheck - rows.Length).ToString() + " üründe bilgi toplanmamış. Çıkmak istediğinize emin misiniz?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                            {
                                                miFinish.Enabled = true;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Without an order, and outside instore-only mode, the user is asked whether this was
            // a non-sale visit. Only Yes followed by OK in the reason form closes the visit; No or
            // a cancelled reason form leaves it open.
            if ((!visit.boolHasOrder) && (!Settings.InstoreOnly))
            {
                DialogResult dlgAnswer = MessageBox.Show(Resource.Get("nonsalevisit"), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                if (dlgAnswer == DialogResult.Yes)
                {
                    // The reason form starts with the current visit reason, which may be the order
                    // grid's note or a new note.
                    frmReason reasonForm = new frmReason(DB);
                    reasonForm.txtReason.Text = visit.Reason;
                    DialogResult dialogResult = Common.ShowDialog(reasonForm);
                    if (dialogResult == DialogResult.OK)
                    {
                        visit.Reason = reasonForm.txtReason.Text;
                        visit.BoolSent = true;
                        // The reason ID is parsed from the combo box's selected value; BoolSent is
                        // set true along with it.
                        visit.orderReasonsID = int.Parse(reasonForm.cbReason.SelectedValue.ToString());

                        DialogResult = DialogResult.OK;
                    }

                    reasonForm.Dispose();
                }
                // Runs whether or not the visit closes; a later back-order click then builds a new
                // form.
                ClearBackOrderForm();
            }
            else
            {
                // The checklist rules run only when checklists are enabled and no checklist form
                // is kept from this visit; a kept form skips the whole block.
                if (bravaNia.Utils.Settings.HasCheckList && checkListForm == null)
                {
                    // Checklist group IDs for the customer's group are joined into a comma list
                    // for the rule query.
                    DataTable checkListGroupsTable = DB.getCheckListDataTable(customer.GroupID.ToString());
                    String checkListGroupIds = "";
                    foreach (DataRow row in checkListGroupsTable.Rows)
                    {
                        checkListGroupIds = checkListGroupIds + (row["ID"]).ToString() + ",";
                    }

                    checkListGroupIds = checkListGroupIds.TrimEnd(',');

                    DataTable checkListRules = DB.GetChecklistInstoreRules(checkListGroupIds, customer);
                    
                    foreach (DataRow ruleRow in checkListRules.Rows)
                    {
                        // Check dates start from now and follow the same types as the shelf rules,
                        // except that type 3 with n months also moves to the first of that month;
                        // for example, the 20th plus 2 months gives the 1st of that later month.
                        DateTime CheckDateValue = System.DateTime.Now;
                        if ((int)ruleRow["CheckDateType"] == 1)
                        {
                            if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                            {
                                CheckDateValue = System.DateTime.Today;
                            }
                            else
                            {
                                CheckDateValue = System.DateTime.Now.AddDays((int)ruleRow["CheckDateDuration"]);
                            }
                        }
                        else if ((int)ruleRow["CheckDateType"] == 2)
                        {
                            if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                            {
                                if ((int)System.DateTime.Now.DayOfWeek > 1) // 1 pazartesi
                                {
                                    CheckDateValue = System.DateTime.Now.AddDays(-((int)System.DateTime.Now.DayOfWeek - 1));
                                }
                                else
                                {
                                    CheckDateValue = System.DateTime.Now.AddDays((int)System.DateTime.Now.DayOfWeek == 0 ? -6 : 0);
                                }
                            }
                            else
                            {
                                CheckDateValue = System.DateTime.Now.AddDays(7 * (int)ruleRow["CheckDateDuration"]);
                                if ((int)CheckDateValue.DayOfWeek > 1) // 1 pazartesi
                                {
                                    CheckDateValue = CheckDateValue.AddDays(-((int)CheckDateValue.DayOfWeek - 1));
                                }
                            }
                        }
                        else if ((int)ruleRow["CheckDateType"] == 3)
                        {
                            if ((int)ruleRow["CheckDateDuration"] == 0) // 0'a esitse
                            {
                                CheckDateValue = System.DateTime.Now.Date.AddDays(-(System.DateTime.Now.Date.Day - 1));
                            }
                            else
                            {
                                CheckDateValue = System.DateTime.Now.AddMonths((int)ruleRow["CheckDateDuration"]);
                                CheckDateValue = CheckDateValue.Date.AddDays(-(CheckDateValue.Date.Day - 1));
                            }
                        }

                        // The notification date is offset from the check date in the same way as
                        // for the shelf rules.
                        DateTime NotificationDateValue = System.DateTime.Now;
                        if ((int)ruleRow["NotificationDateType"] == 1)
                        {
                            NotificationDateValue = CheckDateValue.AddDays((int)ruleRow["NotificationDateDurationOmit"]);
                        }
                        else if ((int)ruleRow["NotificationDateType"] == 2)
                        {
                            NotificationDateValue = CheckDateValue.AddDays(7 * (int)ruleRow["NotificationDateDurationOmit"]);
                            if ((int)NotificationDateValue.DayOfWeek > 1) // 1 pazartesi
                            {
                                NotificationDateValue = NotificationDateValue.AddDays(-((int)NotificationDateValue.DayOfWeek - 1));
                            }
                        }
                        else if ((int)ruleRow["NotificationDateType"] == 3)
                        {
                            NotificationDateValue = CheckDateValue.AddMonths((int)ruleRow["NotificationDateDurationOmit"]);
                            NotificationDateValue = NotificationDateValue.AddDays(-(NotificationDateValue.Day - 1));
                        }

                        // Once the notification date has passed, the checklist counts as done when
                        // any visit since the check date has as many answer rows as the measure
                        // has questions; for example, 5 questions with visits holding 3 and 5
                        // answers counts as done.
                        if (System.DateTime.Now > NotificationDateValue)
                        {
                            // O Gruptaki checklist verilerine bak baba hepiniz girilmis mi?
                            DataTable dtVisits = DB.GetVisitsWhichHasChecklist(customer, CheckDateValue);
                            DataTable dtChecklistDetails = DB.getSurveyDetails((int)ruleRow["MeasureID"]);

                            // Stays false when there are no visits since the check date, so such a
                            // rule always sends the user to the checklist.
                            bool bAllVisitsHasChecklist = false;
                            foreach (DataRow rowVisit in dtVisits.Rows)
                            {
                                int i = DB.getSurveyRowCount(customer, (int)rowVisit["ID"]);
                                if (dtChecklistDetails.Rows.Count == i)
                                    bAllVisitsHasChecklist = true;
                            }
                            if (!bAllVisitsHasChecklist)
                            {
                                // A kept checklist form is checked first: when every question of
                                // this measure has both an answer and an answer text, the rule
                                // passes. Otherwise the user is told to complete it, and a result
                                // other than OK drops the form.
                                if (checkListForm != null)
                                {
                                    DataRow[] dcRows = checkListForm.dtCheckListDetail.Select("SURVEY_ID = " + (int)ruleRow["MeasureID"] + " and ANSWER IS NOT NULL and ANSWER_TEXT IS NOT NULL");
                                    if (dtChecklistDetails.Rows.Count == dcRows.Length)
                                        continue;

                                    MessageBox.Show("Eksik anketiniz mevcut lütfen tamamlayınız.");
                                    if (Common.ShowDialog(checkListForm) != DialogResult.OK)
                                    {
                                        checkListForm = null;
                                    }
                                }
                                else
                                {
                                    // Without a kept form a new checklist is opened for the
                                    // customer's group; any result other than OK drops it again.
                                    checkListForm = new frmCheckList(DB, customer.GroupID.ToString());
                                    MessageBox.Show("Eksik anketiniz mevcut lütfen tamamlayınız.");
                                    if (Common.ShowDialog(checkListForm) != DialogResult.OK)
                                    {
                                        checkListForm = null;
                                    }
                                }
                                // After an incomplete checklist the finish stops here; the user
                                // has to finish the visit again.
                                miFinish.Enabled = true;
                                return;
                            }
                        }
                    }

                    // After all rules pass, a general checklist question follows. No opens the
                    // checklist and keeps the visit open; Yes closes the visit.
                    DialogResult dlgAnswer = MessageBox.Show(Resource.Get("checklist"), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    if (dlgAnswer == DialogResult.No)
                    {
                        if (checkListForm == null)
                        {
                            checkListForm = new frmCheckList(DB, customer.GroupID.ToString());
                        }
                        // The checklist form is kept only when its dialog returns OK; otherwise
                        // the field goes back to null.
                        if (Common.ShowDialog(checkListForm) != DialogResult.OK)
                        {
                            checkListForm = null;
                        }
                        miFinish.Enabled = true;
                        return;
                    }
                }
                // Closing with OK is the caller's signal that the visit finished with an order.
                DialogResult = DialogResult.OK;
                ClearBackOrderForm();
            }
            miFinish.Enabled = true;
        }

        /// <summary>
        /// Disposes the cached back-order form and forces a garbage collection; the next back-order
        /// click builds a new one.
        /// </summary>
        private void ClearBackOrderForm()
        {
            if (frmBackOrder != null)
            {
                frmBackOrder.Dispose();
                frmBackOrder = null;
                System.GC.Collect();
            }
        }

        #endregion

        /// <summary>
        /// Called from Paint. It runs only while this form is Common.ActiveForm. It reloads the
        /// customer, then fills the balance, start time, date and battery labels and the done-tasks
        /// text; any exception is swallowed and leaves the labels as they were.
        /// </summary>
        private void RefreshItems()
        {
            if (this != Common.ActiveForm)
                return;

            try
            {

                /*	Update customer
                 */
                customer = DB.getCustomer(customerID);

                /*	Update the values
                 */
                // Saat
                DateTime startDate = System.DateTime.Now;
                // The start time comes from visit.StartTime when present, otherwise from now, and
                // is shown as "yyyy-MM-dd HH:mm:ss".
                if (visit.StartTime != null && visit.StartTime.Length > 0)
                {
                    startDate = Convert.ToDateTime(visit.StartTime);
                }
                if (!bravaNia.Utils.Settings.InstoreOnly)
                {
                    
                    // The "N" format gives a grouped number with two decimals in the device
                    // culture.
                    this.lblCustomerBalance.Text = customer.Balance.ToString("N");
                }
                this.lblStartTime.Text = startDate.ToString("yyyy-MM-dd HH:mm:ss");
                this.lblDate.Text = System.DateTime.Now.Date.ToString("d");
                // The battery level is shown with a leading percent sign, for example "%85".
                this.lblPower.Text = "%" + Power.GetLevel().ToString();

                string tmp = "";
                // Each finished activity adds its caption plus ", ". With OrderState 1 the order
                // caption is used, and any other value gives the invoice caption.
                if (visit.boolHasOrder)
                {
                    if(bravaNia.Utils.Settings.OrderState == 1)
                        tmp += Resource.Get("frmVisit.order") + ", ";
                    else
                        tmp += Resource.Get("frmVisit.invoice") + ", ";
                }
                if (visit.boolHasBorder)
                {
                    if (bravaNia.Utils.Settings.OrderState == -1)
                        tmp += Resource.Get("frmVisit.backorder2") + ", ";
                    else
                        tmp += Resource.Get("frmVisit.backorder1") + ", ";
                }
                if (visit.boolHasSurvey)
                    tmp += Resource.Get("frmVisit.survey") + ", ";
                // Shelf data is listed whenever instoreForm exists, which follows boolHasInstore
                // because a cancelled shelf dialog disposes the form.
                if (instoreForm != null)
                    tmp += Settings.InstoreRouteText + ", ";
                if (paymentGridForm != null && paymentGridForm.dtPaymentDetails.Rows.Count > 0)
                    tmp += Resource.Get("frmVisit.payment") + ", ";
                if (visit.HasGPS)
                    tmp += Resource.Get("frmVisit.gps") + ", ";
                if(visit.IsSigned)
                    tmp += Resource.Get("frmVisit.sign") + ", ";
                // Photos count from either the general list or the shelf-category list.
                if ((visit.filenames != null && visit.filenames.Count > 0) || (visit.InstoreCategoryFilenames != null && visit.InstoreCategoryFilenames.Count>0)) tmp += Resource.Get("frmVisit.photo") + ", ";
                if (visit.BoolHasDispatch) tmp += Resource.Get("frmVisit.dispatch") + ", ";
                if (visit.BoolHasBackDispatch) tmp += Resource.Get("frmVisit.backdispatch") + ", ";

                // The trailing ", " is cut off; for example "Order, Payment, " becomes "Order,
                // Payment". With nothing done, the "none" text is shown.
                if (tmp.Length == 0)
                    tmp = Resource.Get("frmVisit.none");
                else
                    tmp = tmp.Substring(0, tmp.Length - 2);

                this.lblDone.Text = tmp;
            }
            catch { }
        }
        /// <summary>
        /// Lists past visit reasons for this customer in a selection dialog, each item as
        /// "yyyy-MM-dd HH:mm reason". With no rows, a "no old notes" message is shown instead.
        /// </summary>
        private void miOrderNotes_Click(object sender, EventArgs e)
        {
            DataTable dt = DB.getVisitReasons(customerID);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The info label's height is doubled, and every item gets the same type list,
                // which holds the single value 3.
                frmSelection csel = new frmSelection(Resource.Get("frmVisit.ordernotes"), false);
                csel.lblInfo.Height *= 2;
                List<int> types = new List<int>();
                types.Add(3);

                foreach (DataRow dr in dt.Rows)
                {
                    csel.AddItem(((DateTime)dr["VisitDate"]).ToString("yyyy-MM-dd HH:mm") + " " + dr["Reason"], dr["Reason"].ToString(), (int)dr["ID"], types);
                }

                Common.ShowDialog(csel);
                csel.Dispose();
            }
            else
            {
                MessageBox.Show(Resource.Get("frmCustList.nooldnotes"));
            }
        }

        /// <summary>
        /// Delegates to the customer list's payment history display for this customer.
        /// </summary>
        private void miPayments_Click(object sender, EventArgs e)
        {
            frmCustList.DisplayPayments(customer.ID, customer.Name, DB);
        }

        private void miCalc_Click(object sender, EventArgs e)
        {
            bravaNia.Utils.Shell.Calc();
        }

        /// <summary>
        /// firstTime is true only when the form was just built. A result other than OK drops the
        /// reference so the next click starts over.
        /// </summary>
        private void miProblem_Click(object sender, EventArgs e)
        {
            bool firstTime = problemForm == null;
            if (problemForm == null)
            {
                problemForm = new frmProblem(DB);
            }
            DialogResult dialogResult = Common.ShowDialog(problemForm, firstTime);

            if (dialogResult == DialogResult.OK)
            {
                // do nothing
            }
            else
            {
                problemForm = null;
            }
        }

        /// <summary>
        /// A full collection and the pending finalizers run before the activity form is built. The
        /// wait cursor is popped before the dialog opens, and any exception in the whole sequence
        /// is swallowed.
        /// </summary>
        private void miActivity_Click(object sender, EventArgs e)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            try
            {
                Common.PushCursor(Cursors.WaitCursor);

                bool firstTime = activityForm == null;
                if (activityForm == null)
                {
                    activityForm = new frmInstoreActivity(DB);
                }
                Common.PopCursor();

                DialogResult dialogResult = Common.ShowDialog(activityForm, firstTime);

                if (dialogResult == DialogResult.OK)
                {
                    // do nothing
                }
                else
                {
                    activityForm.Dispose();
                    activityForm = null;
                }
            }
            catch { };
        }

        /// <summary>
        /// Follows the same keep-on-OK pattern as the problem form, but also disposes the form when
        /// it is dropped.
        /// </summary>
        private void miTask_Click(object sender, EventArgs e)
        {
            bool firstTime = taskForm == null;
            if (taskForm == null)
            {
                taskForm = new frmTask(DB, customer);
            }
            DialogResult dialogResult = Common.ShowDialog(taskForm, firstTime);

            if (dialogResult == DialogResult.OK)
            {
                // do nothing
            }
            else
            {
                taskForm.Dispose();
                taskForm = null;
            }
        }

        /// <summary>
        /// Every repaint reloads the customer from the database through RefreshItems.
        /// </summary>
        private void frmVisit_Paint(object sender, PaintEventArgs e)
        {
            RefreshItems();
        }

        /// <summary>
        /// Kept on OK and disposed otherwise. While kept, miFinish_Click skips its checklist rules.
        /// </summary>
        private void miCheckList_Click(object sender, EventArgs e)
        {
            if (checkListForm == null)
            {
                checkListForm = new frmCheckList(DB, customer.GroupID.ToString());
            }
            DialogResult dialogResult = Common.ShowDialog(checkListForm);

            if (dialogResult == DialogResult.OK)
            {
                // do nothing
            }
            else
            {
                checkListForm.Dispose();
                checkListForm = null;
            }
        }

        /// <summary>
        /// A new photo form is built on each click. firstTime is computed from the old reference
        /// before it is replaced, so it is true only when the previous dialog ended without OK.
        /// </summary>
        private void miPhoto_Click(object sender, EventArgs e)
        {
            bool firstTime = photoForm == null;
            photoForm = new frmPhoto();
            photoForm.listBox.Items.Clear();
            for (int i = 0; i < visit.filenames.Count; i++)
            {
                photoForm.listBox.Items.Add(visit.filenames[i]);
            }
            for (int i = 0; i < visit.InstoreCategoryFilenames.Count; i++)
            {
                photoForm.listBox.Items.Add(visit.InstoreCategoryFilenames[i]);
            }
            DialogResult dialogResult = Common.ShowDialog(photoForm, firstTime);

            if (dialogResult == DialogResult.OK)
            {
                // Category index 0 replaces the general list with every name in the list box; any
                // other category adds the selected name to the shelf list, and only when shelf
                // data was entered in this visit.
                if (photoForm.cbPhotoCategory.SelectedIndex != 0)
                {
                    if (visit.boolHasInstore)
                    {
                        // The reason is appended with a "|" only when the name has no "|" yet and
                        // the reason is not empty; for example, "p1.jpg" with reason "empty"
                        // becomes "p1.jpg|empty", and "p2.jpg|x" stays as it is.
                        visit.InstoreCategoryFilenames.Add(photoForm.listBox.SelectedItem + (photoForm.listBox.SelectedItem.ToString().Split('|').Length <= 1 ? (!photoForm.reason.Equals("") ? "|" + photoForm.reason : "") : ""));
                        // Category IDs are added in the same order as the names, so position i in
                        // both lists refers to the same photo.
                        visit.InstoreCategoryIds.Add(Convert.ToInt32(photoForm.cbPhotoCategory.SelectedValue));
                    }
                    else
                    {
                        MessageBox.Show("InStore yapmadan Instore ile ilgili fotoğraf çekemezsiniz.");
                    }
                }
                else
                {
                    visit.filenames.Clear();
                    visit.filenames.AddRange(photoForm.listBox.Items);
                }
            }
            else
            {
                photoForm.Dispose();
                photoForm = null;
            }
        }

        /// <summary>
        /// An order flow with no permission check, no signature reset and no shelf-data handling.
        /// OK records the order; any other result clears the flag and deletes the list, and the
        /// note becomes the visit reason either way.
        /// </summary>
        private void miInvoice_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (orderForm == null)
            {
                int tick1 = System.Environment.TickCount;
                orderForm = bravaNia.Utils.Common.orderGridForm;
                orderForm.LoadData(DB, customer, false, visit.CustomerOutOfRoute == 1,
                    visit, (paymentGridForm != null && paymentGridForm.HasPayment), paymentGridForm == null ? 0 : paymentGridForm.paymentPaid);
                visit.TimerOrderGridLoad = System.Environment.TickCount - tick1;
            }
            Cursor.Current = Cursors.Default;
            DialogResult dialogResult = Common.ShowDialog(orderForm);
            if (dialogResult == DialogResult.OK)
            {
                visit.boolHasOrder = true;
                visit.OrderListID = orderForm.OrderListId;
                visit.BoolSent = orderForm.IsSent();
            }
            else
            {
                visit.boolHasOrder = false;
                DB.deleteOrder(orderForm.OrderListId, false);
            }
            visit.Reason = orderForm.GetNote();
            orderForm.UnloadData();
        }

        #region Shortcut Button
        /// <summary>
        /// Adds image buttons to the bottom panel from left to right: customer info, then order and
        /// payment when sales are allowed, shelf data when enabled, and finish last. Each button
        /// moves x on by its width plus the gap.
        /// </summary>
        private void PutShortcutButtons()
        {
            if (!Settings.ShortCutButtons) return;

            // At 192 DPI every size is doubled. At 96 DPI x starts at 3 with 30-pixel buttons and
            // a 4-pixel gap, so the second button sits at 37; at 192 DPI these become 6, 60 and 8,
            // so the second sits at 74.
            SizeF scale = this.CurrentAutoScaleDimensions;
            SizeF multiplier;
            if (scale.Width == 192F)
                multiplier = new SizeF(2, 2);
            else // 96F:
                multiplier = new SizeF(1, 1);

            int x = 3 * (int)multiplier.Width, y = 0;
            int width = 30 * (int)multiplier.Width, height = 30 * (int)multiplier.Width, gap = 4 * (int)multiplier.Height;

            FancyButton btnCustomerDefination = new FancyButton();
            btnCustomerDefination.Location = new Point(x, y);
            btnCustomerDefination.Size = new Size(width, height);
            btnCustomerDefination.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.customer.gif"));
            btnCustomerDefination.Click += new EventHandler(miCustDef_Click);
            pnButtons.Controls.Add(btnCustomerDefination);
            x += width + gap;

            // Sales buttons are left out only when shelf data and instore-only are both on, or
            // when sales are forbidden on this shelf route.
            if (!Settings.HasInstore || !Settings.InstoreOnly)
            {
                if (!SalesForbiddenInInstore())
                {
                    FancyButton btnOrderGrid = new FancyButton();
                    btnOrderGrid.Location = new Point(x, y);
                    btnOrderGrid.Size = new Size(width, height);
                    btnOrderGrid.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.order.gif"));
                    btnOrderGrid.Click += new EventHandler(miOrder_Click);
                    pnButtons.Controls.Add(btnOrderGrid);
                    x += width + gap;

                    // The payment button follows the same AllowPayment setting as the payment menu
                    // item.
                    if (Settings.AllowPayment)
                    {
                        FancyButton btnPayment = new FancyButton();
                        btnPayment.Location = new Point(x, y);
                        btnPayment.Size = new Size(width, height);
                        btnPayment.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.payment.gif"));
                        btnPayment.Click += new EventHandler(miPayment_Click);
                        pnButtons.Controls.Add(btnPayment);
                        x += width + gap;
                    }
                }
            }

            // The shelf button needs both shelf settings on.
            if (Settings.HasInstore && Settings.HasInstoreData)
            {
                FancyButton btnShelfInfo = new FancyButton();
                btnShelfInfo.Location = new Point(x, y);
                btnShelfInfo.Size = new Size(width, height);
                btnShelfInfo.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.instore.gif"));
                btnShelfInfo.Click += new EventHandler(miInstore_Click);
                pnButtons.Controls.Add(btnShelfInfo);
                x += width + gap;
            }

            // The finish button is always added and always placed after the others.
            FancyButton btnFinish = new FancyButton();
            btnFinish.Location = new Point(x, y);
            btnFinish.Size = new Size(width, height);
            btnFinish.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.close.gif"));
            btnFinish.Click += new EventHandler(miFinish_Click);
            pnButtons.Controls.Add(btnFinish);
            x += width + gap;
        }
        #endregion

        /// <summary>
        /// The GPS dialog gets the visit. The elapsed ticks around it go into
        /// visit.TimerVisitFindGPS.
        /// </summary>
        private void miGPS_Click(object sender, EventArgs e)
        {
            int tick = System.Environment.TickCount;
            frmGPS formGPS = new frmGPS(visit);
            Common.ShowDialog(formGPS);
            visit.TimerVisitFindGPS = System.Environment.TickCount - tick;
        }

        /// <summary>
        /// The note form is kept on OK, and its text then replaces visit.Reason, so the most recent
        /// note or order-grid close decides the stored reason.
        /// </summary>
        private void miNewNote_Click(object sender, EventArgs e)
        {
            if (newNote == null)
            {
                newNote = new frmNewNote(DB);
            }
            if (Common.ShowDialog(newNote) != DialogResult.OK)
            {
                newNote.Dispose();
                newNote = null;
            }
            else
            {
                visit.Reason = newNote.GetNote();
            }
        }

        /// <summary>
        /// The saved order list is loaded only when the order grid exists and has a positive list
        /// ID; otherwise null is passed. The signing form is built once and given current values
        /// before each showing.
        /// </summary>
        private void miMobileSign_Click(object sender, EventArgs e)
        {
            clsOrderList orderList = null;
            if (orderForm != null && orderForm.OrderListId > 0)
            {
                orderList = DB.getOrderList(orderForm.OrderListId);
            }

            if (mobileSignForm == null)
            {
                mobileSignForm = new frmMobileSign(DB);
            }

            mobileSignForm.SetValues(customer, orderList, visit, paymentGridForm);
            Common.ShowDialog(mobileSignForm);
        }

        /// <summary>
        /// Covers three months back from today at midnight up to the last tick of today; for
        /// example, on 15 June the range is 15 March 00:00 to 15 June 23:59:59.9999999. The false
        /// argument previews instead of printing.
        /// </summary>
        private void miCustomerStatementPreview_Click(object sender, EventArgs e)
        {
            Printer pp = new Printer();
            pp.SetPrinterToCustomerStatement(DB, Common.GetCustomerStatementFile(), customer.ID, DateTime.Now.Date.AddMonths(-3), DateTime.Now.Date.AddDays(1).AddTicks(-1));
            pp.Prepare_ForPocketPc(false);
            pp.Print_ForPocketPc(Settings.PaymentPort, false);
        }

        private void miCustomerStatementPrint_Click(object sender, EventArgs e)
        {
            Printer pp = new Printer();
            // Uses the same date range as the preview; the true argument sends it to the payment
            // port.
            pp.SetPrinterToCustomerStatement(DB, Common.GetCustomerStatementFile(), customerID, DateTime.Now.Date.AddMonths(-3), DateTime.Now.Date.AddDays(1).AddTicks(-1));
            pp.Prepare_ForPocketPc(false);
            pp.Print_ForPocketPc(Settings.PaymentPort, true);
        }

        /// <summary>
        /// Kept on OK and disposed on any other result, as with the checklist form.
        /// </summary>
        private void miPartialBond_Click(object sender, EventArgs e)
        {
            if (partialBondForm == null)
            {
                partialBondForm = new frmPartialBond(DB, visit);
            }
            DialogResult result = Common.ShowDialog(partialBondForm);

            if (result != DialogResult.OK)
            {
                partialBondForm.Dispose();
                partialBondForm = null;
            }
        }

        /// <summary>
        /// Builds an SMS confirmation for the customer's phone with the order totals when an order
        /// grid exists, and with the stored paymentPaid when payment rows exist. OK marks the visit
        /// approved and disables the menu item; anything else sets isSmsCancelled and disposes the
        /// form.
        /// </summary>
        private void SmsConfirm_Click(object sender, EventArgs e)
        {
            frmSms confirmation = new frmSms(DB.getPhoneNumberCustomer(customerID), visit, DB, customer,true,true);
            if (orderForm != null)
            {
                confirmation.LoadOrderData(orderForm.roundedGrandTotal,orderForm.roundedCostAfterOverallDiscounts,orderForm.roundedVatAfterOverallDiscounts);
            }
            if (paymentGridForm != null && paymentGridForm.dtPaymentDetails.Rows.Count > 0)
            {
                // paymentPaid is the value SetPaymentValues copied after the last payment dialog.
                confirmation.LoadPaymentData(paymentPaid);
            }
            if (confirmation.ShowDialog() == DialogResult.OK)
            {
                // Both arguments are null only when miFinish_Click calls this method. Both answers
                // mark the approval; Yes also runs miFinish_Click again, which now passes the SMS
                // gate. A menu click only shows the confirmation message.
                if (sender == null && e == null)
                {
                    DialogResult returnVal = MessageBox.Show(Resource.Get("frmSms.Confirmed") + "Ziyaret sonlanacak.", "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    if (returnVal == DialogResult.No)
                    {
                        isSmsApproved = true;
                        miFinish.Enabled = true;
                    }
                    else
                    {
                        isSmsApproved = true;
                        miFinish.Enabled = true;
                        miFinish_Click(sender, e);                        
                    }
                }
                else 
                {
                    MessageBox.Show(Resource.Get("frmSms.Confirmed"));                
                }
                miSmsConfirm.Enabled = false;
                visit.BoolHasSMSApprove = true;
            }
            else
            {
                isSmsCancelled = true;
                confirmation.Dispose();
            }

        }

        /// <summary>
        /// Returns null when there is no order grid. Otherwise the amount is the saved grand total
        /// when positive, or else cost plus VAT after overall discounts; for example, grand total
        /// 0, cost 100 and VAT 18 give 118. The document number comes from the grid label and the
        /// date is now.
        /// </summary>
        private clsPaymentAfterInvoice GetPaymentDetails(int orderListId)
        {
            clsOrderList olist = new clsOrderList();
            olist = DB.getOrderList(orderListId);

            clsPaymentAfterInvoice payment = null;

            if (orderForm != null)
            {
                payment = new clsPaymentAfterInvoice();
                payment.Amount = olist.Grandtotal > 0 ? olist.Grandtotal : olist.rCostAfterOverAll + olist.rVatAfterOverAll;
                payment.DocumentNo = orderForm.lbDocNo.Text;
                payment.PaymentDate = DateTime.Now;
            }

            return payment;
        }

        /// <summary>
        /// True only when a payment grid exists and holds at least one payment row; payments that
        /// were saved and cleared elsewhere are not checked.
        /// </summary>
        private Boolean IsAnyPaymentDone()
        {
            return (paymentGridForm != null && paymentGridForm.dtPaymentDetails.Rows.Count > 0);
        }

        /// <summary>
        /// Does anything only when OrderState is -1, and needs the dispatch permission.
        /// </summary>
        private void miDispatch_Click(object sender, EventArgs e)
        {
            if (Settings.OrderState == -1)
            {
                if (!visit.BoolHasPermissionDispatch)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;

                if (dispatchForm == null)
                {
                    dispatchForm = new frmDispatch(DB, customer, visit, false);
                }
                Cursor.Current = Cursors.Default;
                DialogResult dialogResult = Common.ShowDialog(dispatchForm);
                if (dialogResult == DialogResult.OK)
                {
                    // An unchecked send box marks the visit as holding a saved-only document,
                    // which lets the SMS gate skip an order that was not sent.
                    if (!dispatchForm.IsSendChecked) visit.boolHasSavedOrder = true;
                    visit.BoolHasDispatch = true;
                    visit.DispatchListID = dispatchForm.DispatchListId;
                    visit.BoolSent = dispatchForm.IsSent();
                }
                else
                {
                    // Any result other than OK clears the flag and deletes the dispatch list; the
                    // form stays cached.
                    visit.BoolHasDispatch = false;
                    DB.deleteDispatch(dispatchForm.DispatchListId);
                }
            }
        }

        /// <summary>
        /// Mirrors miDispatch_Click with a return-dispatch form, which is built with true as its
        /// last argument. It checks the same dispatch permission.
        /// </summary>
        private void miBackDispatch_Click(object sender, EventArgs e)
        {
            if (Settings.OrderState == -1)
            {
                if (!visit.BoolHasPermissionDispatch)
                {
                    MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;

                if (backDispatchForm == null)
                {
                    backDispatchForm = new frmDispatch(DB, customer, visit, true);
                }
                Cursor.Current = Cursors.Default;
                DialogResult dialogResult = Common.ShowDialog(backDispatchForm);
                if (dialogResult == DialogResult.OK)
                {
                    if (!backDispatchForm.IsSendChecked) visit.boolHasSavedOrder = true;
                    visit.BoolHasBackDispatch = true;
                    visit.BackDispatchListID = backDispatchForm.DispatchListId;
                    visit.BoolSent = backDispatchForm.IsSent();
                }
                else
                {
                    visit.BoolHasBackDispatch = false;
                    DB.deleteDispatch(backDispatchForm.DispatchListId);
                }
            }
        }
    }
}
