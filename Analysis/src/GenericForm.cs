/*
 * Runs a generic form-style experiment whose questions come from the XML file named in the
 * constructor. GetKeyNames reads that question document and collects the answer keys of recognised
 * field types. Saving writes the setup data under all of those keys, while resetting erases only
 * the keys of fields not marked persistent. Data must be assigned before
 * ValidateAndExtractUserInput or SaveExperimentTo run, since both use it, and collecting or
 * processing does nothing and reports no errors.
 */
using System;
using System.Collections;
using System.Xml;
using com.PrineRex.Utilities;

namespace com.PrineRex.Analysis{

	public class GenericForm : IExperiment{
		ExperimentData _expdata = null;
		System.Data.DataTable _locationdata = null;

        string _xmlpath = "";
        string _title = "";

		public GenericForm(string xmlpath, string title){
            _xmlpath = xmlpath;
            _title = title;
		}

		//-------------------------------------
		//IExperiment implementation
		//-------------------------------------
		public System.Xml.XmlDocument GetQueryXML {
			get {
                try
                {
                    XmlDocument lDoc = new XmlDocument();
                    // The file is read again on every access, so edits to it take effect on the
                    // next call, and any load or parse failure yields null instead of an
                    // exception.
                    lDoc.Load(_xmlpath);
                    return lDoc;
                }
                catch
                {
                    return null;
                }
			}
		}
		public System.Xml.XmlDocument GetDataCollectionXML {
			get {
                return null;
			}
		}

		public ExperimentData Data {
			get {
				return _expdata;
			}
			set {
				_expdata = value;
			}
		}

		public System.Data.DataTable LocationData {
			get {
				return _locationdata;
			}
			set {
				_locationdata = value;
			}
		}

		public System.Collections.ArrayList CollectData(){
			return new ArrayList();
		}

		public System.Collections.ArrayList Process(){
			//process data
			ArrayList errors = new ArrayList();
			return errors;
		}

		public System.Collections.ArrayList ValidateAndExtractUserInput(string xmlinput) {
			//read user input
			ArrayList errors = new ArrayList();
			ExpDataStore store = ExperimentData.ExtractData(xmlinput);
			_expdata.SetupData = store; // save this for worksheet
			return errors;
		}

		public void ResetExperiment(){
			//erase test data that has been saved to file.
			//reset test data
			System.Collections.ArrayList keynames = GetKeyNames(false);
			// Null means the question document could not be loaded, so there are no keys to erase.
			if(keynames == null) return;
            SaveExperimentRegistry.EraseExperimentRegistry(StringRelated.ArrayListToStringArray(keynames));
		}

		public void SaveExperimentTo(string filename){
			System.Collections.ArrayList keynames = GetKeyNames(true);
            SaveFormXML.SaveFormAs(filename, _title, _expdata.SetupData, StringRelated.ArrayListToStringArray(keynames));
		}

		public void LoadExperimentFrom(string filename){
            System.Collections.ArrayList keynames = GetKeyNames(true);
			bool reset = false;
			if(filename == null) reset = true;
			else if(filename.Length == 0) reset = true;
			// File.Exists is also false for a null or empty name, so a missing file and a null or
			// empty name all lead to a reset rather than a load.
			if(!System.IO.File.Exists(filename)) reset = true;
			if(reset){
				ResetExperiment();
			}
			else{
                string formname = null;
				SaveFormXML.LoadFormFrom(filename, out formname);
			}
		}

		private System.Collections.ArrayList GetKeyNames(bool includepersistantfields){
			//for identifying various question and answer keys
			ArrayList keys = new ArrayList();
			System.Xml.XmlDocument questionXML = this.GetQueryXML;
			if(questionXML == null) return null;
			foreach(System.Xml.XmlNode questionnode in questionXML.DocumentElement.ChildNodes){
				string qkey = questionnode.Attributes["name"].Value;
				string qdesc = questionnode.Attributes["desc"].Value;
				string qtype = questionnode.Attributes["type"].Value;
				bool persist = false;
				try{
					// A missing or unparsable persist attribute throws here and is caught, which
					// leaves the field non-persistent.
					persist = bool.Parse(questionnode.Attributes["persist"].Value);
				}
				catch{persist = false;}
				// Six type names must match exactly, while double, measure and checkbox only need
				// to begin the lowercased type, so "doubleX" also counts; keys of any other type
				// are left out.
				if(qtype.ToLower().CompareTo("droplist") == 0 || qtype.ToLower().CompareTo("dropnumber") == 0
					|| qtype.ToLower().CompareTo("string") == 0 || qtype.ToLower().CompareTo("location") == 0 
					|| qtype.ToLower().CompareTo("experimentstore") == 0
					|| qtype.ToLower().IndexOf("double") == 0
					|| qtype.ToLower().IndexOf("measure") == 0
					|| qtype.ToLower().CompareTo("int") == 0 
					|| qtype.ToLower().IndexOf("checkbox") == 0)
				{
					// Non-persistent keys are always taken, and persistent ones only when
					// includepersistantfields is true; reset passes false, so persistent answers
					// survive it.
					if(!persist | includepersistantfields) keys.Add(qkey);
				}
			}
			questionXML = null;
			return keys;
		}
	}
}
