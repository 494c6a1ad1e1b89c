/*
 * Contract for an analysis experiment: supplies query and data-collection XML definitions,
 * validates user XML input, holds ExperimentData, and processes or collects data into ArrayLists.
 */
using System.Xml;
using System.Collections;

namespace com.PrineRex.Analysis
{
    public interface IExperiment
    {
        XmlDocument GetQueryXML
        {
            get;
        }

        XmlDocument GetDataCollectionXML
        {
            get;
        }
        ArrayList ValidateAndExtractUserInput(string xmlinput);

        ExperimentData Data
        {
            get;
            set;
        }

        ArrayList Process();
        ArrayList CollectData();
    }
}
