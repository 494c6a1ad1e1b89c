/*
 * Lets the user choose a time window and a destination file, then recovers background-logged
 * readings into one or more location files. On Next, a worker thread reads the backup and current
 * log files and joins them into a single XML document. It walks the document's nodes in order:
 * "full" nodes are sensor configuration headers, and "always" nodes are timestamped rows of
 * comma-separated values. Rows inside the window that sit under a header without bad states are
 * buffered, then written out whenever the configuration changes or a row passes the stop time. The
 * UI thread polls _threadalive every 500 ms and, once it clears, shows a summary built from the
 * counters the worker filled. The constructor points the shared LoggerSettings.LocationName at a
 * recovery file, and Closing puts the saved name back.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using com.PrineRex.Shared.Location;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// This dialog recovers data that was always logged in the background
	/// </summary>
	public class AlwaysLogRecovery : Form, IWolfDialog, IActionDialog
	{
		//common wolf actions objects
		private WolfActionProcessor _actionprocessor=null;
		private WolfCaptionBar _wolfcaptionbar=null;

		//Who will be updating?
		public WolfActionProcessor WolfActionProcessor
		{set{_actionprocessor=value;}}

		/// <summary>
		/// Holds the location name found in the shared settings at construction, so Closing can
		/// restore it after the constructor and SelectLocation overwrite it.
		/// </summary>
		private string _savesetlocation="";
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, so Finished can safely show dialogs and
		/// set DialogResult.
		/// </summary>
		private System.Windows.Forms.Timer _threadcheck=new System.Windows.Forms.Timer();
		private Thread _worker;

		public AlwaysLogRecovery(WolfActionProcessor ap)
		{
			_actionprocessor=ap;
			// InitializeComponent must run first because SetupWolfDialog positions the controls it
			// creates.
			InitializeComponent();
			SetupWolfDialog();

			//save the original save location, and make a new one
			//that is essentiall the old plus RecoveredData
			_savesetlocation=_actionprocessor.WolfSettings.LoggerSettings.LocationName;
			// No separator is added here, so the name is whatever DirectoryRelated.GetPath returns
			// for the old name with RecoveredData.loc appended.
			string newlocation=DirectoryRelated.GetPath(_savesetlocation)+"RecoveredData.loc";
			// Writes into the shared settings object; buttonSearch_Click and
			// linkLabelChangeSite_Click read the destination back from this setting.
			_actionprocessor.WolfSettings.LoggerSettings.LocationName=newlocation;

			//make sure we clean up
			this.Closing+=new CancelEventHandler(AlwaysLogRecovery_Closing);
			
			//text in form
			labelInfo.Text="WolfSense will attempt to recover data automatically logged in the background. Choose the target start and end time, select where to save the recovered data and press NEXT.";
			labelSaveTo.Text="Save Recovered Data To:";
			labelStart.Text="Starting date and time:";
			labelStop.Text ="Ending date and time:";
			// The default window runs from 06:00 to 20:00 of the current day.
			dateTimePickerStart.Value=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,6,0,0);
			dateTimePickerStop.Value=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,20,0,0);
			linkLabelChangeSite.Text=StringRelated.SensibleSiteAndLocationName(_actionprocessor.WolfSettings.LoggerSettings.LocationName);

			//Make sure the cancel button works.
            buttonCancel.DialogResult=DialogResult.Cancel;
		}

		//put things back the way they were, make sure thread is dead
		private void AlwaysLogRecovery_Closing(object sender, CancelEventArgs e)
		{
			// Stops polling so Finished cannot run after the form has closed; the worker is a
			// background thread and is not joined here.
			_threadcheck.Enabled=false;
			// Restores the location name saved by the constructor, undoing the recovery
			// destination in the shared settings.
			_actionprocessor.WolfSettings.LoggerSettings.LocationName=_savesetlocation;
		}

		//Layout
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle((Form)this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);
			_wolfcaptionbar=new WolfCaptionBar((Form)this, panelWolfDialog, true, WolfCaptionBar.ButtonType.None);
			WolfFormStyles.SetButtonText(buttonSearch,WolfFormStyles.ButtonText.Next,false);
			LayoutGrid g=new LayoutGrid(this,panelWolfDialog,12,4);
			g.Buttons.AddButton(buttonCancel);
			g.Buttons.AddButton(buttonSearch,100);
			g.CreateLayoutGrid();
			g.PositionControl(labelInfo,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Double,LayoutGrid.FontSizeMode.Normal);
			g.PositionControl(labelStart,LayoutGrid.RowMode.NewRow,LayoutGrid.VertCenterMode.Bottom);
			g.PositionControl(dateTimePickerStart,LayoutGrid.RowMode.NewRow,LayoutGrid.VertCenterMode.Top);
			g.PositionControl(labelStop,LayoutGrid.RowMode.NewRow,LayoutGrid.VertCenterMode.Bottom);
			g.PositionControl(dateTimePickerStop,LayoutGrid.RowMode.NewRow,LayoutGrid.VertCenterMode.Top);
			g.PositionControl(labelSaveTo,LayoutGrid.RowMode.NewRow);
			g.PositionControl(linkLabelChangeSite,LayoutGrid.RowMode.NewRow);
			g.PositionControl(linkLabelHelp,LayoutGrid.RowMode.NewRow,LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Single,LayoutGrid.FontSizeMode.Normal,LayoutGrid.VertCenterMode.Leave,LayoutGrid.HorizCenterMode.Right);
			WolfFormStyles.SetButtonText(this.linkLabelHelp,WolfFormStyles.ButtonText.HelpSymbol,false);

		}

		//search - MAKE SURE EVERYTHING IS GOOD
		private void buttonSearch_Click(object sender, EventArgs e)
		{
			// The destination is read from the settings, where the constructor or SelectLocation
			// placed it.
			string fullpath=_actionprocessor.WolfSettings.LoggerSettings.LocationName;
			FileInfo fi=new FileInfo(fullpath);
			bool ok=false;
			// Overwriting an existing file needs two Yes answers; a No at either prompt leaves ok
			// false and the click does nothing.
			if(fi.Exists)
			{
				DialogResult dr = WolfMessageBox.DisplayMessage(this, "The file you have selected already exists. Continue?", "Overwrite", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
				if(dr==DialogResult.Yes)
				{
					dr = WolfMessageBox.DisplayMessage(this, "REALLY SURE? There is no undo. Continue?", "Overwrite", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
					if(DialogResult.Yes==dr)
					{
						ok=true;
					}				
				}
			}
			else
			{
				ok=true;
			}

			//continue?
			if(ok==true)
			{
				WolfMessageBox.TryToDisplayMessage(this, "Depending on how much WolfSafe Data has been stored, the search process can take a while. Please be patient.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "WOLFSAFESLOW");
				// _destinationpath advances to a numbered name after each file WriteLocation
				// writes; the base copy keeps the chosen name for building those numbers.
				_destinationpath=fullpath;
                _destinationpath_base = fullpath;
 				StartProcessing();
			}
		}

		//respond to request to change site
		private void linkLabelChangeSite_Click(object sender, EventArgs e)
		{
			// SelectLocation edits WolfSettings in place, so the chosen file is read back from the
			// settings rather than from the dialog.
			SelectLocation dialog=new SelectLocation(_actionprocessor.WolfSettings, WolfSenseLocations.ControlsMode.Partial);
			dialog.ShowDialog();
			string fullpath=_actionprocessor.WolfSettings.LoggerSettings.LocationName;			
			FileInfo fi=new FileInfo(fullpath);
			if(true==fi.Exists)
			{
				// Only a non-empty existing file earns a warning here; the real overwrite
				// confirmation happens in buttonSearch_Click.
				if (FileRelated.IsEmptyFile(fullpath) == false)
				{
					WolfMessageBox.DisplayMessage(this, "Warning: the file you selected already exists.", "Existing File", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
				}			
			}
			linkLabelChangeSite.Text=StringRelated.SensibleSiteAndLocationName(fullpath);
		}

        private void StartProcessing()
        {
            // Hides every input so the window and destination cannot change while the worker runs,
            // and Search cannot be pressed twice.
            buttonCancel.Visible = false;
            buttonSearch.Visible = false;
            labelStart.Visible = false;
            dateTimePickerStart.Visible = false;
            labelStop.Visible = false;
            dateTimePickerStop.Visible = false;
            labelSaveTo.Visible = false;
            linkLabelChangeSite.Visible = false;
            labelInfo.Text = "Searching for data to recover.";

            // The picker values are copied into fields before the thread starts, so Worker reads
            // plain fields instead of UI controls.
            _startsearch = dateTimePickerStart.Value;
            _stopsearch = dateTimePickerStop.Value;

            //need a new thread during a time consuming task
            _worker = new Thread(Worker);
            _worker.Priority = ThreadPriority.AboveNormal;
            _worker.IsBackground = true;
            //start EXCEPTION SURE
            _worker.Start();

            //we need to know when the thread is done
            _threadcheck.Interval = 500;
            _threadcheck.Tick += new EventHandler(_threadcheck_Tick);
            _threadcheck.Enabled = true;
        }

        private void _threadcheck_Tick(object sender, EventArgs e)
        {
            // Worker clears _threadalive in its finally block, so this branch is reached after
            // both success and failure.
            if (_threadalive == false)
            {
                _threadcheck.Enabled = false;
                Finished();
            }
        }
		
		public static int[] ArrayListToIntArray(ArrayList list)
		{
			// An empty list gives null rather than an empty array, so a header with no child nodes
			// makes ExtractFromHeader throw on Length and return false.
			if(list==null||list.Count==0)
			{
				return null;
			}
			int[] retval=new int[list.Count];
			for(int j=0;j<list.Count;j++)
			{
				// Each item must be a boxed int, or the unboxing cast throws.
				retval[j]=(int)list[j];
			}
			return retval;
		}

		//Note, the bad artificial bits STABILIZING and CALWARNING 
		//are indicated. We don't want to recover bad data
		protected bool ExtractFromHeader(XmlNode n, out int[] sensors, out int[] units, out int[] probeids, out bool statesok)
		{
			// statesok stays false unless parsing reaches the loop; it is then true unless any
			// child's state is stabilizing or calwarning, compared case-insensitively.
			statesok=false;
			ArrayList sensorsAL,unitsAL,probeidsAL;
			int[] _s=null;
			probeids=null;
			sensors=units=_s;

			sensorsAL=new ArrayList();
			unitsAL=new ArrayList();
			probeidsAL=new ArrayList();
			try
			{
				Units units_tool=new Units();
				statesok=true;
                foreach(XmlNode sub in n.ChildNodes)
                {
                    // Every child must carry unit, probeid, sensor and state attributes; a missing
                    // one throws here and is caught below, returning false.
                    string unit = sub.Attributes.GetNamedItem("unit").Value;
                    string probeid = sub.Attributes.GetNamedItem("probeid").Value;
                    string sensor = sub.Attributes.GetNamedItem("sensor").Value;
                    string state = sub.Attributes.GetNamedItem("state").Value;
                    if (0 == state.ToLower().CompareTo("stabilizing")) { statesok = false; }
                    if (0 == state.ToLower().CompareTo("calwarning")) { statesok = false; }
					probeidsAL.Add(int.Parse(probeid));
		    	    sensorsAL.Add(int.Parse(sensor));
				    unitsAL.Add(units_tool.LookupUnitCode(unit));
			    }
                sensors = ArrayListToIntArray(sensorsAL);
			    units=ArrayListToIntArray(unitsAL);
			    probeids=ArrayListToIntArray(probeidsAL);
			    return (sensors.Length==units.Length&&probeids.Length==sensors.Length);
			}
			catch
			{				
			}
			// Reached on any exception, such as a missing attribute or a non-numeric id; the out
			// arrays may then be null.
			return false;
		}

		//possibly another header at any point
		//this will tell us when we might need to split
		protected bool ExtractFromRow(XmlNode n, out DateTime local, out double[] data)
		{
			local=DateTime.MinValue;
			data=null;
			try
			{
				// The local attribute is parsed with DateTime.Parse under the current culture.
				local=DateTime.Parse(n.Attributes.GetNamedItem("local").Value);
				string mess=n.InnerText;
				// For example, inner text "1.5,2,3" gives [1.5, 2, 3]; empty text gives one empty
				// string, which double.Parse rejects, so the row is dropped.
				string[] strings=mess.Split(new char[]{','});
				if(strings.Length==0)
				{
					return false;
				}
				data=new double[strings.Length];
				for(int x=0;x<strings.Length;x++)
				{
					data[x]=(double.Parse(strings[x]));
				}
				return true;
			}
			catch
			{				
			}
			return false;
		}

		//WE DON'T WANT TO RECOVER BAD STUFF
		private TriStateCompare ConfigChanges(int[] sensorsA,int[] probeidsA, int[] unitsA, int[] sensorsB, int[] probeidsB, int[] unitsB)
		{
			// The first header seen has no predecessor, so its null arrays land here and count as
			// a change.
			if(sensorsA==null||sensorsB==null||probeidsA==null||probeidsB==null||unitsA==null||unitsB==null)
			{
				return TriStateCompare.CantCompare;
			}
			// The comparison is by position, so the same sensors in a different order count as
			// Different.
			if(sensorsA.Length!=sensorsB.Length){return TriStateCompare.Different;}
			if(probeidsA.Length!=probeidsB.Length){return TriStateCompare.Different;}
			if(unitsA.Length!=unitsB.Length){return TriStateCompare.Different;}
			for(int w=0;w<sensorsA.Length;w++)
			{
				if(sensorsA[w]!=sensorsB[w])
				{
					return TriStateCompare.Different;
				}
			}
			for(int w=0;w<unitsA.Length;w++)
			{
				if(unitsA[w]!=unitsB[w])
				{
					return TriStateCompare.Different;
				}
			}
			for(int w=0;w<probeidsA.Length;w++)
			{
				if(probeidsA[w]!=probeidsB[w])
				{
					return TriStateCompare.Different;
				}
			}
			return TriStateCompare.Same;

		}
		//~~~~~~~~~~~~~~~This is the big one
		//RECOVERY

		private int _recovercount=0;
		/// <summary>
		/// Counts only rows that fell inside the window and were added to a buffer, across all
		/// files written.
		/// </summary>
		private int _rowcount=0;
		private string _errors="";
		private ArrayList _filenames=new ArrayList();
		/// <summary>
		/// Set by the worker and read by the timer on the UI thread to detect completion.
		/// </summary>
		private bool _threadalive;

		private void Worker()
		{
			try
			{
				// Set on the worker thread itself, and cleared in the finally block whatever
				// happens.
				_threadalive=true;
				//we need the sites,instruments in holding areas
				Location sitequery=new Location();

				string filename=null;
				ArrayList dates=new ArrayList();
				ArrayList data=new ArrayList();
				_recovercount=0;
				_errors="";
				_rowcount=0;
				_filenames=new ArrayList();

				WolfPaths paths=new WolfPaths();


				// The backup file's text goes first and the current file's text is appended; a
				// file that cannot be read counts as empty.
				string xpath=paths.WolfSafeFolder()+"wolfsafe.xml";
				string xpath_bk=paths.WolfSafeFolder()+"wolfsafe_bk.xml";
				string data1=FileRelated.ReadTextFromFile(xpath_bk);
				if(data1==null)
				{
					data1="";
				}
				string data2=FileRelated.ReadTextFromFile(xpath);
				if(data2!=null)
				{
					data1+=data2;
				}
				if(data1.Length>0)
				{
					//we need to build a tree, for this prefix/postfix 
					//the correct start and end tags
					//I presume all we are looking for is lots of data
					data1=data1.Insert(0,"<a>");
					data1+="</a>";
					XmlDocument doc=new XmlDocument();
					// With no resolver, loading the joined text does not fetch any external
					// resources.
					doc.XmlResolver=null;
					doc.LoadXml(data1);
					int[] lastsensors=null, lastunits=null, lastprobes=null;
					XmlNode lastheadnode=null;
					bool lastchecksum_ok=false;
					//there should be REPEATING command nodes
					foreach(XmlNode node in doc.DocumentElement.ChildNodes)
					{
						// Every top-level node needs a type attribute; a missing one throws and is
						// reported as a fatal error.
						string type=node.Attributes.GetNamedItem("type").Value;
						if(0==type.ToLower().CompareTo("full"))
						{
							//check out the current node
							//if new config, write out last buffer to disk
							//clear local buffer
							int[] newsensors=null;
							int[] newunits=null;
							int[] newprobes=null;
							bool newchecksum_ok=false;
							// If the header fails to parse, the previous header and its state stay
							// in force for the rows that follow.
							if(ExtractFromHeader(node, out newsensors, out newunits, out newprobes, out newchecksum_ok))
							{
								bool valid;
								// A new segment starts when the good/bad state flips or the
								// configuration differs or cannot be compared. For example, the
								// first header compares against null arrays, giving CantCompare,
								// but filename is still null, so nothing is written.
								if(newchecksum_ok!=lastchecksum_ok)
								{
									valid=true;
								}
								else
								{
									TriStateCompare tsc=ConfigChanges(lastsensors,lastprobes,lastunits,newsensors,newprobes,newunits);
									valid=(((tsc==TriStateCompare.CantCompare)||(tsc==TriStateCompare.Different)));									
								}
								if(valid)
								{
									if(lastheadnode!=null&&filename!=null)
									{
										//dump data on new header, save it first
										WriteLocation(filename,lastheadnode, ref dates, ref data);
										//clear the slate
										filename=null;
									}
								}
								// The header is kept even when unchanged, so lastheadnode always
								// names the latest header that parsed.
								lastheadnode=node;
								lastsensors=newsensors;
								lastunits=newunits;
								lastprobes=newprobes;
								lastchecksum_ok=newchecksum_ok;
							}
						}
						if(0==type.ToLower().CompareTo("always"))
						{
							//check out the current node
							//add an element to data
							DateTime local;
							double[] datarow;
							if(ExtractFromRow(node, out local, out datarow))
							{
								//keep track of data
								
								if(local>=_startsearch&&(lastheadnode!=null)&&filename==null&&lastchecksum_ok)
								{
									//make this filename
									data=new ArrayList();
									dates=new ArrayList();
									filename=_destinationpath;
								}
								// The start is inclusive and the stop exclusive; rows under a
								// stabilizing or calwarning header are skipped.
								if(local>=_startsearch&&local<_stopsearch&&lastchecksum_ok)
								{
									data.Add(datarow);
									dates.Add(local);
									_rowcount++;
								}
								// A row after the stop flushes the open buffer. A row exactly at
								// the stop is neither kept nor a trigger. Later rows past the stop
								// find the buffer emptied by WriteLocation, which then returns
								// true at once.
								if(local>_stopsearch)
								{
									//dump data on new header, save it first
									WriteLocation(filename,lastheadnode, ref dates, ref data);
									filename=null;
								}
							}
						}
					}
					// Flushes a buffer still open when the nodes run out, for example when no row
					// passed the stop time.
					if(filename!=null)
					{
						//nothing was written to file 
						if (lastheadnode != null)
						{
							WriteLocation(filename, lastheadnode, ref dates, ref data);
						}
					}
					
				}
				else
				{
					//nothing to do
                    _errors = "There is no data to recover.";
				}
					

			}
			catch(Exception ex)
			{
				// Also catches XML parse errors from LoadXml, so malformed log text ends the whole
				// search.
				_actionprocessor.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Fatal,"Unable to recover ALWAYS LOG data.",ex);
				_errors="Fatal error recovering data.";
			}
			finally
			{
				_threadalive=false;		
			}
		}

		protected bool WriteLocation(string name, XmlNode headernode, ref ArrayList daterows, ref ArrayList datarows)
		{
			// An empty buffer returns true without creating a file, which is why repeated flushes
			// after the stop time are harmless.
			if (datarows==null||daterows.Count == 0)
			{
				return true;
			}

			BinaryWriter fs=null;
			Stream s=null;
			if(headernode==null||name==null){return false;}
			// Dates and rows are added in pairs by Worker; a count mismatch writes nothing.
			if(daterows.Count!=datarows.Count){return false;}
			try
			{
				//get a new file, clear out the fields from prior file
				if(com.PrineRex.Shared.Location.Location.CreateNewLocationFile(name,ref s,ref fs)==false)
				{
					return false;
				}
				Location site=new Location();
                // Part 1 of the header needs the row count and first timestamp up front, which is
                // why Worker buffers the whole segment in memory.
                Int64 rows = daterows.Count;
                DateTime FirstTimeLocal = (DateTime)daterows[0];
                site.CreateHeaderPart1(fs, rows, FirstTimeLocal);
				int[] sensors=null,probes=null,units=null;
				bool checksum_ok;
				// The header node is parsed again here to build one column per sensor entry.
				if(ExtractFromHeader(headernode,out sensors, out units, out probes, out checksum_ok)==false)
				{
					return false;
				}
				Sensors sensortool=new Sensors();
				Units unittool=new Units();
				for(int v=0;v<sensors.Length;v++)
				{
					// The column title is the sensor name, a space, the unit name, then the probe
					// id in brackets, e.g. "(3)" for probe 3.
					string name2=sensortool.LookupSensorName(sensors[v])+" "+unittool.LookupUnitName(units[v])+"("+probes[v].ToString()+")";
                    int ident = Sensors.EncodeSensorCode(sensors[v], probes[v]);
                    site.WriteColumnHeader(fs, v == 0, sensors.Length, ident, units[v], Sensors.DPsForSensor(sensors[v], units[v]), 0, name2);
                }
				site.CreateHeaderPart2(fs);

                // Every row is written against the first row's timestamp as the reference time.
                for (int r = 0; r < daterows.Count; r++)
                {
                    site.SerialWrite(fs, FirstTimeLocal, (DateTime)daterows[r], (double[])datarows[r]);
                }
				fs.Close();
				s.Close();
				_filenames.Add(name);
				//modify the filename
				string begin=Path.GetDirectoryName(_destinationpath_base)+"\\"+Path.GetFileNameWithoutExtension(_destinationpath_base);
				_recovercount++;
				_destinationpath=begin+"_"+_recovercount.ToString()+".loc";
				// Assigning through ref replaces Worker's own lists, so its next segment starts
				// empty.
				datarows=new ArrayList();
				daterows=new ArrayList();
				return true;
			}
			catch
			{
				//do nothing
			}
			// Reached on any exception during writing; the counters and the next name stay
			// unchanged.
			return false;
		}

		//INDICATE DONE
		protected DateTime _startsearch=DateTime.MinValue;
		/// <summary>
		/// Placeholders only; StartProcessing overwrites both from the pickers before the worker
		/// starts.
		/// </summary>
		protected DateTime _stopsearch=DateTime.MaxValue;
		private void Finished()
		{
			// Runs on the UI thread after the worker has ended, so it reads the counters the
			// worker filled.
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			sb.AppendLine("Completed.");
			sb.AppendLine();
			sb.AppendLine(_rowcount.ToString()+" rows recovered in "+_recovercount.ToString()+" files.");
			if(_errors.Length>0)
			{
				sb.AppendLine("Errors: "+_errors);
			}
			if(_filenames.Count>0)
			{
				sb.AppendLine("Files: ");
				foreach(string s in _filenames)
				{
					sb.AppendLine(StringRelated.SensibleSiteAndLocationName(s));
				}
			}
			// Zero rows gets extra hints, whether the cause was the window, bad states or an
			// error.
			if(_rowcount==0)
			{
				sb.AppendLine("No data recovered. You may want to widen the search range.");
				sb.AppendLine("Other possible reasons for no data are: Probes were stabilizing, unit was off, readings were in calibration error.");
			}
			TextDisplay td=new TextDisplay("Completed",sb.ToString());
			td.ShowDialog();

			// Setting DialogResult closes the modal form, which raises Closing and restores the
			// original location name.
			this.DialogResult=DialogResult.OK;
		}

		private void linkLabelHelp_Click(object sender, EventArgs e)
		{
			Help.Show("Recoverdata", this);
		}

		private string _destinationpath="";
        private string _destinationpath_base = "";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.DateTimePicker dateTimePickerStart;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label labelSaveTo;
		private System.Windows.Forms.Label labelStop;
		private System.Windows.Forms.DateTimePicker dateTimePickerStop;
		private System.Windows.Forms.Label labelStart;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.LinkLabel linkLabelChangeSite;
		private System.Windows.Forms.LinkLabel linkLabelHelp;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code


		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.labelSaveTo = new System.Windows.Forms.Label();
            this.linkLabelChangeSite = new System.Windows.Forms.LinkLabel();
            this.labelStop = new System.Windows.Forms.Label();
            this.dateTimePickerStop = new System.Windows.Forms.DateTimePicker();
            this.labelStart = new System.Windows.Forms.Label();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.labelInfo = new System.Windows.Forms.Label();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonSearch);
            this.panelWolfDialog.Controls.Add(this.labelSaveTo);
            this.panelWolfDialog.Controls.Add(this.linkLabelChangeSite);
            this.panelWolfDialog.Controls.Add(this.labelStop);
            this.panelWolfDialog.Controls.Add(this.dateTimePickerStop);
            this.panelWolfDialog.Controls.Add(this.labelStart);
            this.panelWolfDialog.Controls.Add(this.dateTimePickerStart);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(311, 448);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(123, 379);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 53);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new System.Drawing.Point(198, 381);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(98, 51);
            this.buttonSearch.TabIndex = 11;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // labelSaveTo
            // 
            this.labelSaveTo.Location = new System.Drawing.Point(17, 240);
            this.labelSaveTo.Name = "labelSaveTo";
            this.labelSaveTo.Size = new System.Drawing.Size(100, 20);
            this.labelSaveTo.Text = "label4";
            // 
            // linkLabelChangeSite
            // 
            this.linkLabelChangeSite.Location = new System.Drawing.Point(17, 269);
            this.linkLabelChangeSite.Name = "linkLabelChangeSite";
            this.linkLabelChangeSite.Size = new System.Drawing.Size(100, 20);
            this.linkLabelChangeSite.TabIndex = 8;
            this.linkLabelChangeSite.Text = "linkLabel1";
            this.linkLabelChangeSite.Click += new System.EventHandler(this.linkLabelChangeSite_Click);
            // 
            // labelStop
            // 
            this.labelStop.Location = new System.Drawing.Point(17, 154);
            this.labelStop.Name = "labelStop";
            this.labelStop.Size = new System.Drawing.Size(100, 20);
            this.labelStop.Text = "label1";
            // 
            // dateTimePickerStop
            // 
            this.dateTimePickerStop.CustomFormat = "dd-MMM-yy hh:mm tt";
            this.dateTimePickerStop.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStop.Location = new System.Drawing.Point(17, 180);
            this.dateTimePickerStop.Name = "dateTimePickerStop";
            this.dateTimePickerStop.Size = new System.Drawing.Size(279, 28);
            this.dateTimePickerStop.TabIndex = 4;
            // 
            // labelStart
            // 
            this.labelStart.Location = new System.Drawing.Point(17, 77);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(100, 20);
            this.labelStart.Text = "label1";
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.CustomFormat = "dd-MMM-yy hh:mm tt";
            this.dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStart.Location = new System.Drawing.Point(17, 103);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Size = new System.Drawing.Size(279, 28);
            this.dateTimePickerStart.TabIndex = 1;
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(17, 23);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(100, 20);
            this.labelInfo.Text = "label1";
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.Location = new System.Drawing.Point(17, 305);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(57, 20);
            this.linkLabelHelp.TabIndex = 18;
            this.linkLabelHelp.Text = "?";
            this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
            // 
            // AlwaysLogRecovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 455);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlwaysLogRecovery";
            this.Text = "Log Recovery";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		//buckets
		private enum TriStateCompare{CantCompare,Same,Different};
		#endregion

	}
}
