/*
 * Turns action panels in a flow layout into collapsible sections whose underlined, hand-cursor
 * label toggles them. Each added panel starts collapsed. Unless MultipleExpand is set, expanding a
 * panel first contracts the one recorded in _expanded.
 */
namespace Valrovex.PelritixUILib
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class KollapseHelper
	{
		private FlowLayoutPanel _flp;
		/// <summary>
		/// Last panel expanded; cleared when its own label collapses it.
		/// </summary>
		private KActionPanel _expanded;

		public bool MultipleExpand;

		public KollapseHelper( FlowLayoutPanel flp )
			{
				this._flp = flp;
			}

		public void AddKap( KActionPanel kap )
			{
				Contract( kap );
				this._flp.Controls.Add( kap );
				kap.innerLabel.Click += this.innerLabel_Click;
				Font f = kap.innerLabel.Font;
				kap.innerLabel.Font = new Font( f.FontFamily, f.Size, FontStyle.Underline );
				kap.innerLabel.Cursor = Cursors.Hand;
			}

		private void innerLabel_Click( object sender, EventArgs e )
			{
				// Assumes the sender is a label placed directly inside a KActionPanel.
				KActionPanel kap = (KActionPanel)( sender as Label ).Parent;

				// A panel exactly as tall as its label counts as collapsed.
				if( kap.Height == kap.LabelHeight )
					{
						this.Expand( kap );
					}
				else
					{
						this.Contract( kap );
						this._expanded = null;
					}
				this._flp.Refresh();
			}

		public void Contract( KActionPanel kap )
			{
				kap.Height = kap.LabelHeight;
				foreach( var c in kap.innerActionsPanel.Controls )
					{
						( (Control)c ).Visible = false;
					}
			}
		public void Expand(KActionPanel kap)
			{
				if( !MultipleExpand && _expanded != null )
					{
						Contract( _expanded );
					}

				_expanded = kap;
				// Passing null only contracts the previously expanded panel.
				if( _expanded == null )
					{
						return;
					}

				int gotToHere = 0;
				foreach( Control c in kap.Controls )
					{
						if( c.Height + c.Top > gotToHere )
							{
								gotToHere = c.Height + c.Top;
							}
					}
				// Height reaches the lowest child's bottom plus the flow panel's bottom margin;
				// children ending at 40 and 90 with margin 3 give 93.
				kap.Height = gotToHere + this._flp.Margin.Bottom;

				foreach( var p in kap.innerActionsPanel.Controls )
					{
						( (Control)p ).Visible = true;
					}
			}
	}
}
