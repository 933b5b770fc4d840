/*
 * Drives the main window in-process through reflection: Field and Call reach its private controls
 * and handlers, and each test calls Start after SetUp has written a fresh temp folder of inputs
 * and deleted config.xml beside the executable. File dialogs and message boxes are modal, so a 100
 * ms timer started in SetUp keeps firing inside their loops; Answer records each one's title and
 * text in shown and clicks its accept button. Transformed builds the shared two-row scenario, and
 * Texts flattens a list for comparison. The last test instead runs the program as a process and
 * drives it with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

[assembly: Apartment(System.Threading.ApartmentState.STA)]

namespace GuiXCC.Tests
{
	/// <summary>
	/// Each job of the main window, driven through its own handlers. The modal windows it opens
	/// are answered as a user would: a file dialog with the name set beforehand, a message box
	/// or the about dialog with its default button.
	/// </summary>
	public class MainFormTests
	{
		/// <summary>
		/// Copies the item text into a p element, so data.xml yields &lt;p&gt;alpha&lt;/p&gt;;
		/// bad.xsl, by contrast, is left unclosed.
		/// </summary>
		const string GoodXsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
			+ "<xsl:template match='/'><p><xsl:value-of select='items/item'/></p></xsl:template></xsl:stylesheet>";

		string dir;
		string configFile;
		MainForm form;
		string shown;
		Timer answerer;

		[SetUp]
		public void SetUp()
		{
			dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			File.WriteAllText(In("data.xml"), "<items><item>alpha</item></items>");
			File.WriteAllText(In("good.xsl"), GoodXsl);
			File.WriteAllText(In("bad.xsl"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><broken>");
			// The main window reads config.xml from the startup folder, so deleting it makes every
			// test start without a recorded status unless the test writes one.
			configFile = Path.Combine(Application.StartupPath, "config.xml");
			File.Delete(configFile);
			// Starts with a newline, and Answer ends each record with one, so a test can match
			// "\n" plus a title at the start of any record, even the first.
			shown = "\n";
			answerer = new Timer();
			answerer.Interval = 100;
			answerer.Tick += new EventHandler(Answer);
			answerer.Start();
		}

		[TearDown]
		public void TearDown()
		{
			if (form != null) form.Dispose();
			answerer.Dispose();
			File.Delete(configFile);
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Handles only the first modal form that has an accept button, one per tick. A message box
		/// keeps its text in the private msgbox_text field; a form without that field, such as the
		/// about dialog, records an empty text, giving "about|".
		/// </summary>
		void Answer(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms)
				if (f.Modal && f.AcceptButton != null)
				{
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					shown += f.Text + "|" + (text == null ? "" : text.GetValue(f)) + "\n";
					f.AcceptButton.PerformClick();
					return;
				}
		}

		string In(string name)
		{
			return Path.Combine(dir, name);
		}

		void Start()
		{
			form = new MainForm();
			form.Show();
		}

		object Field(string name)
		{
			// A name with no such field makes GetField return null, and the test fails with
			// NullReferenceException.
			return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		object Call(string name, params object[] args)
		{
			return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		ToolBarButton Button(int index)
		{
			// The tests use index 0 to pick the source, 1 to add a stylesheet, 2 to clear and 4 to
			// transform.
			return ((ToolBar)Field("toolBar1")).Buttons[index];
		}

		void Toolbar(int index)
		{
			// Calls the handler directly with synthetic event args rather than clicking the
			// toolbar.
			Call("toolBar1_ButtonClick", Field("toolBar1"), new ToolBarButtonClickEventArgs(Button(index)));
		}

		void Menu(string name, string file, string dialog)
		{
			// The file name is set before the click, so the dialog opens with it and Answer
			// accepts it; a null dialog means the item opens none.
			if (dialog != null) ((FileDialog)Field(dialog)).FileName = file;
			((MenuItem)Field(name)).PerformClick();
		}

		ListView List(string name)
		{
			return (ListView)Field(name);
		}

		Status Stato
		{
			get { return (Status)Field("stato"); }
		}

		void Source(string path)
		{
			((OpenFileDialog)Field("openFileXml")).FileName = path;
			Toolbar(0);
		}

		/// <summary>
		/// The stylesheet dialog opens before the output dialog, and both are answered with their
		/// preset names.
		/// </summary>
		void AddXsl(string xsl, string output)
		{
			((FileDialog)Field("openFileXsl")).FileName = In(xsl);
			((FileDialog)Field("saveFileOut")).FileName = In(output);
			Toolbar(1);
		}

		/// <summary>
		/// A source and two checked rows, good.xsl to a.html and bad.xsl to b.html, transformed.
		/// </summary>
		void Transformed()
		{
			Start();
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			AddXsl("bad.xsl", "b.html");
			// Checks every row, so the transform runs both stylesheets.
			foreach (ListViewItem item in List("xslList").Items) item.Checked = true;
			Toolbar(4);
		}

		/// <summary>
		/// Flattens each row as "[c0;c1;c2;c3;Checked]"; for good.xsl to a.html that is
		/// "[good.xsl;DIR;a.html;DIR;False]".
		/// </summary>
		string Texts(ListView list)
		{
			string s = "";
			foreach (ListViewItem item in list.Items)
			{
				s += "[";
				// Sub-item 4, the hash code, is left out.
				for (int i = 0; i < 4; i++) s += item.SubItems[i].Text + ";";
				s += item.Checked + "]";
			}
			return s;
		}

		[Test]
		public void StartReopensTheLastStatusThatConfigRecords()
		{
			// A hand-written status with one checked transformation, which must come back as a
			// checked row.
			File.WriteAllText(In("s.xml"), "<?xml version=\"1.0\"?><status><xmlsource>" + In("data.xml") + "</xmlsource>"
				+ "<trans checked=\"True\"><xsl>" + In("good.xsl") + "</xsl><out>" + In("a.html") + "</out></trans></status>");
			ConfigXMLApplication.SaveConfig(configFile, In("s.xml"));
			Start();
			Assert.AreEqual(In("data.xml"), ((TextBox)Field("pathXml")).Text);
			Assert.AreEqual("[good.xsl;" + dir + ";a.html;" + dir + ";True]", Texts(List("xslList")));
		}

		[Test]
		public void StartWithoutConfigUsesTheDefaultStatus()
		{
			Start();
			Assert.AreEqual(0, List("xslList").Items.Count);
			StringAssert.EndsWith("default.xml", Stato.PathFileStatus);
		}

		[Test]
		public void StartWithABrokenConfigReportsItAndGoesOn()
		{
			// Not well-formed, so loading it throws and the window shows an untitled message box.
			File.WriteAllText(configFile, "not xml");
			Start();
			StringAssert.Contains("\n|Error on config.xml file! ", shown);
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			Assert.AreEqual(1, List("xslList").Items.Count);
		}

		[Test]
		public void SourceMarksAMissingFileAndEnablesXslAndTransformForAnExistingOne()
		{
			Start();
			Source(In("data.xml"));
			Assert.AreEqual(In("data.xml"), ((TextBox)Field("pathXml")).Text);
			Assert.IsTrue(Button(1).Enabled && Button(4).Enabled);
			((TextBox)Field("pathXml")).Text = In("missing.xml");
			Assert.AreEqual("this file not exist! ", ((ErrorProvider)Field("errorProvider1")).GetError((Control)Field("pathXml")));
			Assert.IsFalse(Button(1).Enabled || Button(4).Enabled);
		}

		[Test]
		public void DropTakesTheFirstXmlFileInAnyCase()
		{
			Start();
			// a.txt is skipped and DATA.XML comes before data.xml, so the match ignores case and
			// the first match wins.
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { In("a.txt"), In("DATA.XML"), In("data.xml") });
			DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Call("MainForm_DragEnter", form, e);
			Assert.AreEqual(DragDropEffects.All, e.Effect);
			Call("MainForm_DragDrop", form, e);
			Assert.AreEqual(In("DATA.XML"), ((TextBox)Field("pathXml")).Text);
			// Neither name ends in ".xml", since fooxml lacks the dot, so the drop changes
			// nothing.
			data = new DataObject(DataFormats.FileDrop, new string[] { In("a.txt"), In("fooxml") });
			Call("MainForm_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None));
			Assert.AreEqual(In("DATA.XML"), ((TextBox)Field("pathXml")).Text);
		}

		[Test]
		public void AddXslListsOneRowAndOneEntryForEachOutput()
		{
			Start();
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			// A second stylesheet for the same output is refused: one row and one entry remain,
			// still for good.xsl.
			AddXsl("bad.xsl", "a.html");
			Assert.AreEqual("[good.xsl;" + dir + ";a.html;" + dir + ";False]", Texts(List("xslList")));
			AddXsl("bad.xsl", "b.html");
			Assert.AreEqual(2, List("xslList").Items.Count);
			Assert.AreEqual(In("bad.xsl"), ((XmlUtilityCheck)Stato.Xsls[In("b.html")]).PathXSL);
		}

		[Test]
		public void CheckingARowEnablesTransformAndRemove()
		{
			Start();
			// No source is set, yet the row is still added.
			AddXsl("good.xsl", "a.html");
			ListViewItem item = List("xslList").Items[0];
			item.Checked = true;
			Assert.IsTrue(Button(4).Enabled && ((Button)Field("remXslButton")).Enabled);
			item.Checked = false;
			Assert.IsFalse(Button(4).Enabled || ((Button)Field("remXslButton")).Enabled);
		}

		[Test]
		public void TransformWritesTheOutputAndShowsAnOkAndAnErrorRow()
		{
			Transformed();
			StringAssert.Contains("<p>alpha</p>", File.ReadAllText(In("a.html")));
			ListView results = List("resultList");
			Assert.AreEqual(2, results.Items.Count);
			// The failing bad.xsl row comes first, and its exception text names the XmlException
			// from loading the unclosed stylesheet.
			Assert.AreEqual("ERROR", results.Items[0].Text);
			StringAssert.Contains("XmlException", results.Items[0].SubItems[2].Text);
			Assert.AreEqual("OK", results.Items[1].Text);
			Assert.AreEqual("", results.Items[1].SubItems[2].Text);
			Assert.IsTrue(((Button)Field("button1")).Enabled);
		}

		[Test]
		public void SelectingAnErrorRowShowsItsException()
		{
			Transformed();
			List("resultList").Items[1].Selected = true;
			// Selecting the OK row opens no message box, while the error row opens one titled
			// "Exception" holding the exception text.
			StringAssert.DoesNotContain("Exception|", shown);
			List("resultList").Items[0].Selected = true;
			StringAssert.Contains("\nException|System.Xml.XmlException", shown);
		}

		[Test]
		public void ClearResultEmptiesTheResultList()
		{
			Transformed();
			((Button)Field("button1")).PerformClick();
			Assert.AreEqual(0, List("resultList").Items.Count);
		}

		[Test]
		public void RemoveDropsTheCheckedRowsAndTheirEntries()
		{
			Start();
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			AddXsl("bad.xsl", "b.html");
			// Items[0] is the latest row, bad.xsl to b.html, as the assertions below show, since
			// only good.xsl and a.html are left.
			List("xslList").Items[0].Checked = true;
			((Button)Field("remXslButton")).PerformClick();
			StringAssert.StartsWith("[good.xsl;", Texts(List("xslList")));
			Assert.AreEqual(new string[] { In("a.html") }, Stato.Xsls.Keys);
		}

		[Test]
		public void CancelClearsSourceRowsResultsAndEntries()
		{
			Transformed();
			Toolbar(2);
			Assert.AreEqual("", ((TextBox)Field("pathXml")).Text);
			Assert.AreEqual(0, List("xslList").Items.Count + List("resultList").Items.Count + Stato.Xsls.Count);
		}

		[Test]
		public void SaveAsWritesTheStatusAndLoadRestoresIt()
		{
			Start();
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			AddXsl("bad.xsl", "b.html");
			// Checks the older good.xsl row, so the reload must keep both the order and the check
			// marks.
			List("xslList").Items[1].Checked = true;
			string saved = Texts(List("xslList"));
			// Saving also records the file in config.xml, which the next line confirms.
			Menu("menuItem2", In("s.xml"), "saveStatusDialog");
			Assert.AreEqual(In("s.xml"), ConfigXMLApplication.LoadConfig(configFile));
			// Clears everything first, so only the reload can restore the source and rows.
			Toolbar(2);
			Menu("menuItem3", In("s.xml"), "openStatusDialog");
			Assert.AreEqual(In("data.xml"), ((TextBox)Field("pathXml")).Text);
			Assert.AreEqual(saved, Texts(List("xslList")));
		}

		[Test]
		public void SaveWritesTheCurrentStatusFile()
		{
			// A status with a source and no transformations.
			File.WriteAllText(In("s.xml"), "<status><xmlsource>" + In("data.xml") + "</xmlsource></status>");
			Start();
			Menu("menuItem3", In("s.xml"), "openStatusDialog");
			Assert.AreEqual(In("s.xml"), ConfigXMLApplication.LoadConfig(configFile));
			AddXsl("good.xsl", "a.html");
			// Save writes to the status file already open, without a dialog.
			Menu("menuItem7", null, null);
			// Drops line breaks and double spaces, so the indentation the save uses does not
			// matter.
			Assert.AreEqual("<?xml version=\"1.0\"?><status><xmlsource>" + In("data.xml") + "</xmlsource><trans checked=\"False\"><xsl>"
				+ In("good.xsl") + "</xsl><out>" + In("a.html") + "</out></trans></status>",
				File.ReadAllText(In("s.xml")).Replace("\r", "").Replace("\n", "").Replace("  ", ""));
		}

		[Test]
		public void LoadingAFileThatIsNotAStatusShowsTheErrorAndLeavesAnEmptyList()
		{
			Start();
			Source(In("data.xml"));
			AddXsl("good.xsl", "a.html");
			// Opens a stylesheet as a status; the row added before must be gone afterwards.
			Menu("menuItem3", In("good.xsl"), "openStatusDialog");
			StringAssert.Contains("\n|Error on Status loading: " + In("good.xsl"), shown);
			Assert.AreEqual(0, List("xslList").Items.Count + Stato.Xsls.Count);
		}

		[Test]
		public void AboutOpensADialogThatCloses()
		{
			Start();
			Menu("menuItem5", null, null);
			StringAssert.Contains("\nabout|", shown);
		}

		string Xdotool(string args)
		{
			// Runs xdotool and returns its standard output, so this test needs an X display and
			// xdotool on the path.
			Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true });
			string output = xdotool.StandardOutput.ReadToEnd();
			xdotool.WaitForExit();
			return output;
		}

		[Test]
		public void ExitEndsTheProgram()
		{
			string search = "search --onlyvisible --name \"^XML Control Center$\"";
			// Windows that already carry the title are noted, so only the new program's windows
			// count.
			string before = Xdotool(search);
			Process program = Process.Start("mono", "\"" + typeof(MainForm).Assembly.Location + "\"");
			try
			{
				// The program's main window is the new one that is wider than the splash.
				string window = null;
				// Polls up to 100 times at 200 ms, about 20 seconds, until a window appears.
				for (int i = 0; i < 100 && window == null; i++)
				{
					System.Threading.Thread.Sleep(200);
					foreach (string id in Xdotool(search).Split('\n'))
						if (id != "" && !before.Contains(id) && int.Parse(Xdotool("getwindowgeometry --shell " + id).Split('\n')[3].Substring(6)) > 500)
							window = id;
				}
				// The click gives the window focus before Ctrl+E is sent, which must end the
				// program with exit code 0.
				Xdotool("mousemove --window " + window + " 60 100 click 1 key ctrl+e");
				Assert.IsTrue(program.WaitForExit(10000));
				Assert.AreEqual(0, program.ExitCode);
			}
			finally
			{
				// Kills the program if it is still running, so a failed test leaves no process
				// behind.
				if (!program.HasExited) program.Kill();
			}
		}
	}
}
