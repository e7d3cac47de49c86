/*
 * Shows four stacked buttons labelled 0 to 3 as a profile picker, highlighting the active one in
 * sky blue and the rest in dim gray. A click sets ActiveProfile, which repaints the highlights
 * only when the index changes, and then raises ValueChanged on every click, even a repeated one.
 * Setting ActiveProfile from code repaints but raises no event. Resizing the control re-stacks the
 * buttons so they split its height equally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerTweaker2
{
	public class ProfileSelector : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonProfile0;
		private System.Windows.Forms.Button buttonProfile1;
		private System.Windows.Forms.Button buttonProfile2;
		private System.Windows.Forms.Button buttonProfile3;

		/// <summary>
		/// A value of -1 means no profile is selected, so no button is highlighted until a click or
		/// the setter picks one.
		/// </summary>
		private int _ActiveProfile = -1;

		public event EventHandler ValueChanged;

		public ProfileSelector()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			ResizeButtons();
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
			this.buttonProfile0 = new System.Windows.Forms.Button();
			this.buttonProfile1 = new System.Windows.Forms.Button();
			this.buttonProfile2 = new System.Windows.Forms.Button();
			this.buttonProfile3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonProfile0
			// 
			this.buttonProfile0.BackColor = System.Drawing.Color.DimGray;
			this.buttonProfile0.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.buttonProfile0.ForeColor = System.Drawing.Color.White;
			this.buttonProfile0.Location = new System.Drawing.Point(0, 0);
			this.buttonProfile0.Name = "buttonProfile0";
			this.buttonProfile0.Size = new System.Drawing.Size(50, 45);
			this.buttonProfile0.TabIndex = 0;
			this.buttonProfile0.Text = "0";
			this.buttonProfile0.Click += new System.EventHandler(this.buttonProfile0_Click);
			// 
			// buttonProfile1
			// 
			this.buttonProfile1.BackColor = System.Drawing.Color.DimGray;
			this.buttonProfile1.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.buttonProfile1.ForeColor = System.Drawing.Color.White;
			this.buttonProfile1.Location = new System.Drawing.Point(0, 45);
			this.buttonProfile1.Name = "buttonProfile1";
			this.buttonProfile1.Size = new System.Drawing.Size(50, 45);
			this.buttonProfile1.TabIndex = 1;
			this.buttonProfile1.Text = "1";
			this.buttonProfile1.Click += new System.EventHandler(this.buttonProfile1_Click);
			// 
			// buttonProfile2
			// 
			this.buttonProfile2.BackColor = System.Drawing.Color.DimGray;
			this.buttonProfile2.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.buttonProfile2.ForeColor = System.Drawing.Color.White;
			this.buttonProfile2.Location = new System.Drawing.Point(0, 90);
			this.buttonProfile2.Name = "buttonProfile2";
			this.buttonProfile2.Size = new System.Drawing.Size(50, 45);
			this.buttonProfile2.TabIndex = 2;
			this.buttonProfile2.Text = "2";
			this.buttonProfile2.Click += new System.EventHandler(this.buttonProfile2_Click);
			// 
			// buttonProfile3
			// 
			this.buttonProfile3.BackColor = System.Drawing.Color.DimGray;
			this.buttonProfile3.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.buttonProfile3.ForeColor = System.Drawing.Color.White;
			this.buttonProfile3.Location = new System.Drawing.Point(0, 135);
			this.buttonProfile3.Name = "buttonProfile3";
			this.buttonProfile3.Size = new System.Drawing.Size(50, 45);
			this.buttonProfile3.TabIndex = 3;
			this.buttonProfile3.Text = "3";
			this.buttonProfile3.Click += new System.EventHandler(this.buttonProfile3_Click);
			// 
			// ProfileSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.buttonProfile3);
			this.Controls.Add(this.buttonProfile2);
			this.Controls.Add(this.buttonProfile1);
			this.Controls.Add(this.buttonProfile0);
			this.Name = "ProfileSelector";
			this.Size = new System.Drawing.Size(50, 180);
			this.ResumeLayout(false);

		}
		#endregion
		
		public int ActiveProfile
		{
			get { return _ActiveProfile; }
			set {
				// Skips the repaint when the index is unchanged. Any value other than 0 to 3
				// leaves all four buttons gray.
				if ( _ActiveProfile != value ) {
					_ActiveProfile = value;
					RefreshProfileBackColor();
				}
			}
		}

		private void RefreshProfileBackColor() {
			// Update the background of the profile buttons
			// such that the active profile is highlighted.
			if ( _ActiveProfile == 0 )
				buttonProfile0.BackColor = Color.SkyBlue;
			else
				buttonProfile0.BackColor = Color.DimGray;
				
			if ( _ActiveProfile == 1 )
				buttonProfile1.BackColor = Color.SkyBlue;
			else
				buttonProfile1.BackColor = Color.DimGray;

			if ( _ActiveProfile == 2 )
				buttonProfile2.BackColor = Color.SkyBlue;
			else
				buttonProfile2.BackColor = Color.DimGray;

			if ( _ActiveProfile == 3 )
				buttonProfile3.BackColor = Color.SkyBlue;
			else
				buttonProfile3.BackColor = Color.DimGray;
		
		}

		private void ResizeButtons() {
			int buttonHeight;
			Size buttonSize;
			
			// Uses integer division. A height of 181 gives 45-pixel buttons at 0, 45, 90 and 135,
			// leaving 1 pixel unused at the bottom.
			buttonHeight = this.Size.Height/4;
			buttonSize = new Size(this.Size.Width, buttonHeight);
	
			this.SuspendLayout();
			buttonProfile0.Location = new System.Drawing.Point(0, 0);
			buttonProfile0.Size = buttonSize;

			buttonProfile1.Location = new System.Drawing.Point(0, buttonHeight);
			buttonProfile1.Size = buttonSize;

			buttonProfile2.Location = new System.Drawing.Point(0, buttonHeight*2);
			buttonProfile2.Size = buttonSize;

			buttonProfile3.Location = new System.Drawing.Point(0, buttonHeight*3);
			buttonProfile3.Size = buttonSize;
			this.ResumeLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Runs after the base resize has applied the new Size, which ResizeButtons reads to
			// place the buttons.
			ResizeButtons();
		}
		
		private void buttonProfile0_Click(object sender, System.EventArgs e)
		{
			ActiveProfile = 0;
			RefreshProfileBackColor();
			
			// Raised after ActiveProfile is updated, so handlers read the new index.
			if ( ValueChanged != null )
				ValueChanged(this,e);
		}

		private void buttonProfile1_Click(object sender, System.EventArgs e)
		{
			ActiveProfile = 1;
			
			if ( ValueChanged != null )
				ValueChanged(this,e);
		}

		private void buttonProfile2_Click(object sender, System.EventArgs e)
		{
			ActiveProfile = 2;
			
			if ( ValueChanged != null )
				ValueChanged(this,e);
		}

		private void buttonProfile3_Click(object sender, System.EventArgs e)
		{
			ActiveProfile = 3;
			
			if ( ValueChanged != null )
				ValueChanged(this,e);
		}
	}
}
