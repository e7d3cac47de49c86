/*
 * Lets the user pick a timeout from a fixed list with a slider and shows the matching text beside
 * it. The slider position indexes both timeoutValues and timeoutLabels, so the two arrays and the
 * slider Maximum of 7 must stay the same length. Value converts between seconds and slider
 * position. The Up and Down keys move focus to neighbouring controls instead of changing the
 * slider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerTweaker2
{
	public class TimeoutChooser : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TrackBar valueTrackBar;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.Label currentValueLabel;
		public System.Windows.Forms.Control PreviousItem;
		public System.Windows.Forms.Control NextItem;
		/// <summary>
		/// Seconds for each slider step. The final 0 is shown as "inf.".
		/// </summary>
		private int[] timeoutValues = { 10, 30, 60, 120, 300, 600, 3600, 0 };
		public string[] timeoutLabels = { "10 sec", "30 sec", "1 min", "2 min", "5 min", "10 min", "1 hour", "inf." };

		public event EventHandler ValueChanged;
		
		public TimeoutChooser()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			updateTextString();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.valueTrackBar = new System.Windows.Forms.TrackBar();
			this.label = new System.Windows.Forms.Label();
			this.currentValueLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// valueTrackBar
			// 
			this.valueTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.valueTrackBar.BackColor = System.Drawing.Color.Black;
			this.valueTrackBar.LargeChange = 1;
			this.valueTrackBar.Location = new System.Drawing.Point(0, 0);
			this.valueTrackBar.Maximum = 7;
			this.valueTrackBar.Name = "valueTrackBar";
			this.valueTrackBar.Size = new System.Drawing.Size(200, 20);
			this.valueTrackBar.TabIndex = 0;
			this.valueTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.valueTrackBar.ValueChanged += new System.EventHandler(this.valueTrackBar_ValueChanged);
			this.valueTrackBar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueTrackBar_KeyDown);
			// 
			// label
			// 
			this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label.ForeColor = System.Drawing.Color.Silver;
			this.label.Location = new System.Drawing.Point(4, 19);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(140, 13);
			this.label.Text = "Label";
			// 
			// currentValueLabel
			// 
			this.currentValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.currentValueLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.currentValueLabel.ForeColor = System.Drawing.Color.Silver;
			this.currentValueLabel.Location = new System.Drawing.Point(144, 20);
			this.currentValueLabel.Name = "currentValueLabel";
			this.currentValueLabel.Size = new System.Drawing.Size(52, 12);
			this.currentValueLabel.Text = "10 sec";
			this.currentValueLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TimeoutChooser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.valueTrackBar);
			this.Controls.Add(this.currentValueLabel);
			this.Controls.Add(this.label);
			this.Name = "TimeoutChooser";
			this.Size = new System.Drawing.Size(200, 32);
			this.ResumeLayout(false);

		}
		#endregion

		public string LabelText {
			get { return label.Text; }
			set { label.Text = value; }
		}
		
		public int Value {
			get { return timeoutValues[valueTrackBar.Value]; }
			set {
				// A value not in the list falls back to the last slot, so setting Value to 45
				// selects 0, shown as "inf.".
				int valueIndex = timeoutValues.Length - 1;
				
				for ( int index=0; index < timeoutValues.Length; index++)
				{
					if ( timeoutValues[index] == value )
					{
						valueIndex = index;
						break;
					}
				}
				
				// When the index changes, the slider raises its own ValueChanged, which also fires
				// this control's ValueChanged.
				valueTrackBar.Value = valueIndex;
				updateTextString();
			}
		}
		
		private void updateTextString() {
			currentValueLabel.Text = timeoutLabels[valueTrackBar.Value];
		}
		
		private void valueTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			updateTextString();
			
			if ( ValueChanged != null )
				ValueChanged(this,e);
		}

		private void valueTrackBar_KeyDown(object sender, KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Up )
			{
				if ( PreviousItem != null )
					PreviousItem.Focus();
					
				// Marks the key as handled even when no neighbour is set.
				e.Handled = true;
			}
			if ( e.KeyCode == Keys.Down )
			{
				if ( NextItem != null )
					NextItem.Focus();
					
				e.Handled = true;
			}
		}
	}
}
