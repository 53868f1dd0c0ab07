/*
 * A WPF ComboBox subclass that offers autocomplete, and a WinForms DateTimePicker subclass that
 * draws itself in dark colours as either a date or a time. In AutoComplete, a key press sets
 * IsKeyEvent. The next TextChanged of the template's editable text box passes through IsGetCity,
 * which queues GetCategoryData at ApplicationIdle. That method binds AutoCompleteItems as
 * ItemsSource and opens the drop-down. EnteredText holds the last accepted text, so re-setting the
 * same text does not trigger another lookup. CustomDatePickerControl turns clicks at fixed X
 * positions into a selected hour, minute or second column, steps it with arrow clicks, and paints
 * every part itself in OnPaint.
 */
using BelbeRio.Base;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using VisualStyleState = System.Windows.Forms.VisualStyles.VisualStyleState;
using ComboBox = System.Windows.Controls.ComboBox;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Application = System.Windows.Forms.Application;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Cursors = System.Windows.Forms.Cursors;
using Point = System.Drawing.Point;
using TALREVIK.Properties;

namespace TALREVIK.Views.Controls
{
	public partial class AutoComplete : ComboBox
	{
		/// <summary>
		/// Dependency property identifiers, registered in the static constructor with change
		/// callbacks that copy new values into the instance fields.
		/// </summary>
		public static DependencyProperty AutoCompleteItemsProperty;
		public static DependencyProperty SelectedContentProperty;
		public static DependencyProperty WatermarkTextProperty;
		/// <summary>
		/// Set by the text box's LostFocus and MouseLeftButtonDown handlers. While it is set,
		/// ComboBox_LostFocus leaves Text alone and only clears it again in its finally block.
		/// </summary>
		private bool bIsMouseEvent;
		/// <summary>
		/// The last text treated as already handled. IsGetCity refuses a lookup while the box holds
		/// this text, ignoring case.
		/// </summary>
		private string EnteredText;
		private string sWatermarkText;
		private int _maxRecords;
		private bool _typeAhead;
		/// <summary>
		/// Set on any key press in the text box and cleared only in ComboBox_LostFocus. After the
		/// first key press, later text changes can also queue lookups until focus is lost.
		/// </summary>
		private bool IsKeyEvent;
		private bool _clearOnEmpty;
		private int _delay;
		private int _MinSearchCharacter;
		public ObservableCollection<AutoCompleteBindingClass> AutoCompleteItems
		{
			get { return (ObservableCollection<AutoCompleteBindingClass>)GetValue(AutoCompleteItemsProperty); }
			set { SetValue(AutoCompleteItemsProperty, value); }
		}
		/// <summary>
		/// Mirrors the bound collection straight into ItemsSource. A cast failure is traced and not
		/// rethrown.
		/// </summary>
		private static void AutoCompleteItemsPropertyCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
		{
			try
			{
				((AutoComplete)property).ItemsSource = (ObservableCollection<AutoCompleteBindingClass>)args.NewValue;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			finally
			{
			}
		}
		public string SelectedContent
		{
			get { return (string)GetValue(SelectedContentProperty); }
			set { SetValue(SelectedContentProperty, value); }
		}
		/// <summary>
		/// Keeps EnteredText in step with SelectedContent, so text written through SelectedContent
		/// is treated as handled.
		/// </summary>
		private static void SelectedContentChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
		{
			try
			{
				((AutoComplete)property).EnteredText = (string)args.NewValue;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			finally
			{
			}
		}
		public string WatermarkText
		{
			get { return (string)GetValue(WatermarkTextProperty); }
			set { SetValue(WatermarkTextProperty, value); }
		}
		private static void WatermarkTextChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
		{
			try
			{
				((AutoComplete)property).sWatermarkText = (string)args.NewValue;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			finally
			{
			}
		}
		/// <summary>
		/// The designer default matches the value of 1 set in the constructor.
		/// </summary>
		[System.ComponentModel.DefaultValue(1)]
		public int Delay
		{
			get { return _delay; }
			set { _delay = value; }
		}
		public int MaxRecords
		{
			get { return _maxRecords; }
			set { _maxRecords = value; }
		}
		public int MinSearchCharacter
		{
			get { return _MinSearchCharacter; }
			set { _MinSearchCharacter = value; }
		}
		public bool TypeAhead
		{
			get { return _typeAhead; }
			set { _typeAhead = value; }
		}
		/// <summary>
		/// Looked up from the template on every access. It is null until the template is applied,
		/// so callers that dereference it throw before then.
		/// </summary>
		protected System.Windows.Controls.TextBox EditableTextBox
		{
			get { return GetTemplateChild(@"PART_EditableTextBox") as System.Windows.Controls.TextBox; }
		}
		/// <summary>
		/// Reads the property named by DisplayMemberPath from the selected item by reflection.
		/// Returns empty text when nothing is selected.
		/// </summary>
		public string SelectedText
		{
			get
			{
				if (SelectedIndex == -1)
				{
					return string.Empty;
				}
				return SelectedItem.GetType().GetProperty(DisplayMemberPath).GetValue(SelectedItem, null).ToString();
			}
		}
		public bool ClearOnEmpty
		{
			get { return _clearOnEmpty; }
			set { _clearOnEmpty = value; }
		}
		/// <summary>
		/// Defaults: at most 20 records, clear on empty, delay 1, and a lookup only after more than
		/// 3 characters. A failing InitializeComponent is traced, and the control is still
		/// constructed.
		/// </summary>
		public AutoComplete()
		{
			EnteredText = string.Empty;
			sWatermarkText = string.Empty;
			_maxRecords = 20;
			_clearOnEmpty = true;
			_delay = 1;
			_MinSearchCharacter = 3;
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }			
		}
		/// <summary>
		/// Unless a text box mouse or focus event came first, closes the drop-down and replaces
		/// typed text with the selected item's display text, or with empty text when nothing is
		/// selected. Free text that matches no item is therefore discarded. The caret is moved to
		/// the start.
		/// </summary>
		private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
		{
            try
            {
                if (!bIsMouseEvent)
                {
                    IsKeyEvent = false;
                    IsDropDownOpen = false;
                    if (SelectedIndex == -1)
                    {
                        Text = string.Empty;
                    }
                    else
                    {
                        Text = SelectedText;
                    }
                    try
                    {
                        EditableTextBox.CaretIndex = 0;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                bIsMouseEvent = false;
            }
		}
		/// <summary>
		/// Marking the chosen item's display value as handled stops the text the selection writes
		/// into the box from starting another lookup.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					AutoCompleteBindingClass bindingClass = (AutoCompleteBindingClass)e.AddedItems[0];
					EnteredText = bindingClass.SelectedDisplayValue;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}
		/// <summary>
		/// Handlers are attached to the template's text box here, not in the constructor, because
		/// the part only exists once the template is applied. The box starts out showing the
		/// watermark.
		/// </summary>
		public override void OnApplyTemplate()
		{
			try
			{
				base.OnApplyTemplate();
				if (EditableTextBox != null)
				{
					EditableTextBox.PreviewKeyDown += new KeyEventHandler(EditableTextBox_PreviewKeyDown);
					EditableTextBox.TextChanged += new TextChangedEventHandler(EditableTextBox_TextChanged);
					EditableTextBox.MouseLeftButtonDown += new MouseButtonEventHandler(EditableTextBox_MouseLeftButtonDown);
					EditableTextBox.LostFocus += new RoutedEventHandler(EditableTextBox_LostFocus);
					EditableTextBox.Text = sWatermarkText;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}
		/// <summary>
		/// Puts the watermark back when the box is left empty or holds only whitespace.
		/// </summary>
		private void EditableTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			bIsMouseEvent = true;
			if (EditableTextBox.Text.Trim().Length <= 0)
			{
				EditableTextBox.Text = sWatermarkText;
			}
		}
		/// <summary>
		/// Clears the box on click when it shows the watermark (compared ignoring case) or only
		/// whitespace, so typing starts in an empty box.
		/// </summary>
		private void EditableTextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			bIsMouseEvent = true;
			if (EditableTextBox.Text.Trim().Length <= 0 || string.Equals(EditableTextBox.Text, sWatermarkText, StringComparison.CurrentCultureIgnoreCase))
			{
				EditableTextBox.Text = string.Empty;
			}
		}
		private void EditableTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			IsKeyEvent = true;
		}
		/// <summary>
		/// A lookup is queued only for key-driven changes that pass IsGetCity. Because IsGetCity
		/// already rejects short text, the ClearOnEmpty branch is reached only by whitespace-only
		/// text longer than MinSearchCharacter. For example, five spaces with the default of 3
		/// reach it. Running GetCategoryData at ApplicationIdle lets the current text change finish
		/// first.
		/// </summary>
		private void EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (!IsGetCity())
				{
					return;
				}
				if (ClearOnEmpty && string.IsNullOrEmpty(EditableTextBox.Text.Trim()))
				{
					ItemsSource = null;
				}
				else if (IsKeyEvent)
				{
					Dispatcher.BeginInvoke(new Action(GetCategoryData), DispatcherPriority.ApplicationIdle);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}
		/// <summary>
		/// Decides whether the current text warrants a lookup. Example with MinSearchCharacter 3:
		/// "abc" has length 3, which is not greater than 3, so the answer is false. "abcd" goes on
		/// to the checks against EnteredText and the watermark. An exception answers true.
		/// </summary>
		private bool IsGetCity()
		{
			try
			{
				if (EditableTextBox.Text.Length <= MinSearchCharacter)
				{
					return false;
				}
				EnteredText = EnteredText ?? string.Empty;
				if (EditableTextBox.Text.ToLower() == EnteredText.ToLower())
				{
					return false;
				}
				if (!string.IsNullOrEmpty(sWatermarkText) && EditableTextBox.Text.ToLower() == sWatermarkText.ToLower())
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				return true;
			}
		}
		/// <summary>
		/// Each registration gives a default value and the callback that copies changes into the
		/// instance field. The AutoCompleteItems default collection is created once here in the
		/// metadata.
		/// </summary>
		static AutoComplete()
		{
			AutoCompleteItemsProperty = DependencyProperty.Register("AutoCompleteItems", typeof(ObservableCollection<AutoCompleteBindingClass>), typeof(AutoComplete), new UIPropertyMetadata(new ObservableCollection<AutoCompleteBindingClass>(), new PropertyChangedCallback(AutoCompleteItemsPropertyCallBack)));
			SelectedContentProperty = DependencyProperty.Register("SelectedContent", typeof(string), typeof(AutoComplete), new UIPropertyMetadata("", new PropertyChangedCallback(SelectedContentChangedCallBack)));
			WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(AutoComplete), new UIPropertyMetadata("", new PropertyChangedCallback(WatermarkTextChangedCallBack)));
		}
		/// <summary>
		/// Setting SelectedContent copies the pattern into EnteredText through its callback.
		/// Writing Text back afterwards therefore fails IsGetCity and queues no second lookup. The
		/// text is restored after binding ItemsSource, and the caret goes to its end so typing can
		/// continue.
		/// </summary>
		private void GetCategoryData()
		{
			AutoComplete.AutoCompleteArgs autoCompleteArgs = new AutoComplete.AutoCompleteArgs(Text);
			SelectedContent = autoCompleteArgs.Pattern;
			ItemsSource = AutoCompleteItems;
			IsDropDownOpen = true;
			Text = autoCompleteArgs.Pattern;
			EditableTextBox.CaretIndex = autoCompleteArgs.Pattern.Length;
		}
		/// <summary>
		/// Carries the typed pattern. Only Pattern is read in this control; DataSource and
		/// CancelBinding are just stored.
		/// </summary>
		public class AutoCompleteArgs : EventArgs
		{
			private string _pattern;
			private System.Collections.IEnumerable _dataSource;
			private bool _cancelBinding;
			public string Pattern
			{
				get { return _pattern; }
			}
			public System.Collections.IEnumerable DataSource
			{
				get { return _dataSource; }
				set { _dataSource = value; }
			}
			public bool CancelBinding
			{
				get { return _cancelBinding; }
				set { _cancelBinding = value; }
			}
			public AutoCompleteArgs(string Pattern)
			{
				_pattern = Pattern;
			}
		}
	}
	/// <summary>
	/// Item type for AutoCompleteItems. ComboBox_SelectionChanged casts selected items to it and
	/// reads SelectedDisplayValue.
	/// </summary>
	public class AutoCompleteBindingClass
	{
		private int _SelectedValueId;
		private string _SelectedDisplayValue;
		private object _SelectedData;
		public int SelectedValueId
		{
			get { return _SelectedValueId; }
			set { _SelectedValueId = value; }
		}
		public string SelectedDisplayValue
		{
			get { return _SelectedDisplayValue; }
			set { _SelectedDisplayValue = value; }
		}
		public object SelectedData
		{
			get { return _SelectedData; }
			set { _SelectedData = value; }
		}
    }

	/// <summary>
	/// Represents a Windows control that allows the user to select a single item from a list of dates.
	/// </summary>
	public class CustomDatePickerControl : DateTimePicker
	{
		/// <summary>
		/// Chooses the layout: hour, minute and second columns with step arrows when true, month,
		/// day and year otherwise.
		/// </summary>
		public bool bIsTimeControl;

		/// <summary>
		/// The hour, minute and second from the previous paint, compared against Value in OnPaint.
		/// </summary>
		private int iLastHour;

		private int iLastMin;

		private int iLastSec;

		/// <summary>
		/// The column to shade in OnPaint: 0 hour, 1 minute, 2 second.
		/// </summary>
		private int bIsHrMinSSchange;

		/// <summary>
		/// The column chosen by the last click in the column area. Arrow clicks step this unit.
		/// </summary>
		private int bIsHrMinSSClickedchange;

		/// <summary>
		/// -1 for no arrow highlight, 0 for the upper arrow and 1 for the lower one, as set by
		/// MouseMove.
		/// </summary>
		private int iUpArrowhighlight;

		/// <summary>
		/// UserPaint together with AllPaintingInWmPaint makes OnPaint draw the whole face. Setting
		/// Application.VisualStyleState changes visual styles for the whole application, not just
		/// this control.
		/// </summary>
		public CustomDatePickerControl()
		{
			this.iUpArrowhighlight = -1;
			Application.VisualStyleState = VisualStyleState.NoneEnabled;
			base.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			ValueChanged += new EventHandler(this.CustomDateTimePicker_ValueChanged);
			MouseDown += new MouseEventHandler(this.CustomDateTimePicker_MouseDown);
			MouseMove += new MouseEventHandler(this.CustomDateTimePicker_MouseMove);
			CalendarForeColor = Color.White;
			CalendarMonthBackground = Color.FromArgb(39, 41, 42);
			CalendarTitleBackColor = Color.FromArgb(39, 41, 42);
			CalendarTitleForeColor = Color.FromArgb(0, 164, 231);
			CalendarTrailingForeColor = Color.FromArgb(152, 152, 152);
		}

		/// <summary>
		/// X beyond 170 is treated as the arrow strip, and Y from 0 to 12 as its upper arrow. The
		/// control repaints on every move so the highlight follows the pointer.
		/// </summary>
		private void CustomDateTimePicker_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.X > 170)
			{
				if (e.Y >= 0 && e.Y <= 12)
				{
					this.iUpArrowhighlight = 0;
				}
				else
				{
					this.iUpArrowhighlight = 1;
				}
				Cursor = Cursors.Hand;
			}
			else
			{
				this.iUpArrowhighlight = -1;
				Cursor = Cursors.Default;
			}
			base.Invalidate();
		}

		/// <summary>
		/// Hit testing uses fixed X limits: 0–61 for hours, 62–124 for minutes and 125–169 for
		/// seconds. Anything else goes to the arrow branches. Example: with minutes chosen, a click
		/// at (180, 5) adds one minute and a click at (180, 20) subtracts one. Stepping an hour
		/// past midnight also changes the date, because DateTime carries the overflow.
		/// </summary>
		private void CustomDateTimePicker_MouseDown(object sender, MouseEventArgs e)
		{
			if (Enabled && this.bIsTimeControl)
			{
				if (e.X >= 0 && e.X < 62)
				{
					this.bIsHrMinSSClickedchange = 0;
				}
				else if (e.X >= 62 && e.X <= 124)
				{
					this.bIsHrMinSSClickedchange = 1;
				}
				else if (e.X > 124 && e.X < 170)
				{
					this.bIsHrMinSSClickedchange = 2;
				}
				else if (e.Y >= 0 && e.Y <= 12)
				{
					switch (this.bIsHrMinSSClickedchange)
					{
						case 0:
							Value = Value.AddHours(1.0);
							break;
						case 1:
							Value = Value.AddMinutes(1.0);
							break;
						case 2:
							Value = Value.AddSeconds(1.0);
							break;
					}
				}
				else
				{
					switch (this.bIsHrMinSSClickedchange)
					{
						case 0:
							Value = Value.AddHours(-1.0);
							break;
						case 1:
							Value = Value.AddMinutes(-1.0);
							break;
						case 2:
							Value = Value.AddSeconds(-1.0);
							break;
					}
				}
			}
			base.Invalidate();
		}

		private void CustomDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			base.Invalidate();
		}

		/// <summary>
		/// Draws the whole face itself: background, shaded column, border and dividers, arrows,
		/// then the values as text.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			Rectangle clientRectangle = ClientRectangle;
			int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
			Rectangle rect = new Rectangle(clientRectangle.Width - verticalScrollBarWidth, 0, verticalScrollBarWidth, clientRectangle.Height);
			Color borderColor = Color.FromArgb(93, 93, 93);
			Color foreColor = Color.FromArgb(180, 180, 180);
			if (!Enabled)
			{
				foreColor = Color.FromArgb(93, 93, 93);
			}
			DateTime value = Value;
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(39, 41, 42)), clientRectangle);
			if (Enabled && this.bIsTimeControl)
			{
				// A minute change selects the minute column, and otherwise a second change selects
				// the second column.
				if (this.iLastMin != value.Minute)
				{
					this.bIsHrMinSSchange = 1;
				}
				else if (this.iLastSec != value.Second)
				{
					this.bIsHrMinSSchange = 2;
				}
				// Stores the painted time for the next paint. Right after this, the three values
				// equal Value's, so the shaded column becomes the clicked column.
				this.iLastHour = value.Hour;
				this.iLastMin = value.Minute;
				this.iLastSec = value.Second;
				if (this.iLastHour == value.Hour && this.iLastMin == value.Minute && this.iLastSec == value.Second)
				{
					this.bIsHrMinSSchange = this.bIsHrMinSSClickedchange;
				}
				// Column fills: hour at x 0 with width 62, minute from x 63, and second from x 124
				// to the right edge. Any other value shades the hour column.
				switch (this.bIsHrMinSSchange)
				{
					case 0:
						e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 55, 57)), new Rectangle(0, 0, 62, clientRectangle.Height - 1));
						break;
					case 1:
						e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 55, 57)), new Rectangle(63, 0, 62, clientRectangle.Height - 1));
						break;
					case 2:
						e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 55, 57)), new Rectangle(124, 0, clientRectangle.Width, clientRectangle.Height - 1));
						break;
					default:
						e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 55, 57)), new Rectangle(0, 0, 62, clientRectangle.Height - 1));
						break;
				}
			}
			Pen pen = new Pen(borderColor, 1f);
			e.Graphics.DrawRectangle(pen, clientRectangle.X, clientRectangle.Y, clientRectangle.Width - 1, clientRectangle.Height - 1);
			if (this.bIsTimeControl)
			{
				e.Graphics.DrawLine(pen, new Point(clientRectangle.X + 62, clientRectangle.Top), new Point(clientRectangle.X + 62, clientRectangle.Height - 1));
				e.Graphics.DrawLine(pen, new Point(clientRectangle.X + 124, clientRectangle.Top), new Point(clientRectangle.X + 124, clientRectangle.Height - 1));
				// The arrow images sit 40 px from the right edge, with the lower one starting at y
				// 12. The 17×11 highlight boxes are drawn around whichever arrow MouseMove marked.
				e.Graphics.DrawImage(Resources.top_arrow, new Point(clientRectangle.Width - 40, 1));
				e.Graphics.DrawImage(Resources.bottom_arrow, new Point(clientRectangle.Width - 40, 12));
				e.Graphics.DrawLine(pen, new Point(clientRectangle.Width - 40, clientRectangle.Top), new Point(clientRectangle.Width - 40, clientRectangle.Height - 1));
				e.Graphics.DrawLine(pen, new Point(clientRectangle.Width - 24, clientRectangle.Top), new Point(clientRectangle.Width - 24, clientRectangle.Height - 1));
				if (this.iUpArrowhighlight == 0)
				{
					e.Graphics.DrawRectangle(new Pen(Color.FromArgb(0, 166, 235)), new Rectangle(clientRectangle.Width - 41, 1, 17, 11));
				}
				else if (this.iUpArrowhighlight == 1)
				{
					e.Graphics.DrawRectangle(new Pen(Color.FromArgb(0, 166, 235)), new Rectangle(clientRectangle.Width - 41, 12, 17, 11));
				}
			}
			else
			{
				// In date mode, dividers separate month, day and year text placed at x 12, 155 and
				// 210, plus a 24 px strip at the right.
				e.Graphics.DrawLine(pen, new Point(clientRectangle.X + 135, clientRectangle.Top), new Point(clientRectangle.X + 135, clientRectangle.Height - 1));
				e.Graphics.DrawLine(pen, new Point(clientRectangle.X + 195, clientRectangle.Top), new Point(clientRectangle.X + 195, clientRectangle.Height - 1));
				e.Graphics.DrawLine(pen, new Point(clientRectangle.Width - 24, clientRectangle.Top), new Point(clientRectangle.Width - 24, clientRectangle.Height - 1));
			}
			pen.Dispose();
			Font font = new Font(@"Segoe UI", 11f);
			if (this.bIsTimeControl)
			{
				// Hour, minute and second are drawn as invariant-culture numbers without zero
				// padding, so 9 shows as "9".
				e.Graphics.DrawString(value.Hour.ToString(System.Globalization.CultureInfo.InvariantCulture), font, new SolidBrush(foreColor), 20f, 4f);
				e.Graphics.DrawString(value.Minute.ToString(System.Globalization.CultureInfo.InvariantCulture), font, new SolidBrush(foreColor), 82f, 4f);
				e.Graphics.DrawString(value.Second.ToString(System.Globalization.CultureInfo.InvariantCulture), font, new SolidBrush(foreColor), 136f, 4f);
			}
			else
			{
				// The month is shown by its full name in the current culture.
				e.Graphics.DrawString(value.ToString(@"MMMM", System.Globalization.CultureInfo.CurrentCulture), font, new SolidBrush(foreColor), 12f, 4f);
				e.Graphics.DrawString(value.Day.ToString(System.Globalization.CultureInfo.InvariantCulture), font, new SolidBrush(foreColor), 155f, 4f);
				e.Graphics.DrawString(value.Year.ToString(System.Globalization.CultureInfo.InvariantCulture), font, new SolidBrush(foreColor), 210f, 4f);
			}
			font.Dispose();
			SolidBrush solidBrush = new SolidBrush(foreColor);
			Font fontFamiliy = this.GetFontFamiliy(15);
			if (!this.bIsTimeControl)
			{
				// In date mode only, a single character is drawn into the right-hand strip using
				// the font from GetFontFamiliy.
				e.Graphics.DrawString(@"q", fontFamiliy, new SolidBrush(foreColor), (float)(clientRectangle.Width - 25), (float)(clientRectangle.Y + 3));
			}
			solidBrush.Dispose();
		}

		/// <summary>
		/// Starts with an Arial fallback of the requested size. It then loads the file at the path
		/// returned by GlobalObjects.GetFontFilePath into a private collection and uses its first
		/// family. Any failure is traced and the Arial font is returned.
		/// </summary>
		public Font GetFontFamiliy(int nFontSize)
		{
			Font result = new Font(@"Arial", (float)nFontSize);
			try
			{
				PrivateFontCollection privateFontCollection = new PrivateFontCollection();
				privateFontCollection.AddFontFile(GlobalObjects.GetFontFilePath());
				result = new Font(privateFontCollection.Families[0], (float)nFontSize);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			return result;
		}
	}
}
