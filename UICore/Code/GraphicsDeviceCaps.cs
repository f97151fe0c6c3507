/*
 * Discovers the DXGI adapters by running dxinfo.exe and parsing the XML it prints, building one
 * GraphicsDeviceCaps per adapter that has at least one Output element. Initialize fills the shared
 * static list, and Instances and BestInstance throw while that list is empty, so Initialize has to
 * run first. Each constructor call parses one Adapter node and never throws: on failure the object
 * keeps feature level 0.0, no resolutions and the exception text. After loading, the list holds
 * the highest-level adapter plus any others at major level 11 or above, ordered by adapter index.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;

namespace UICore.Code
{
	public class GraphicsDeviceCaps
	{
		/**
		 * Run DXINFO, parse adapter info, direct3d feature set level & supported resolution.
		 * 
		 * Attention: This code MUST be run before any other use of GraphicsDeviceCaps!
		 */
		public static void Initialize()
		{
			// start the dxinfo executable -> get xml from stdout pipeline
			Process dxinfo = new Process();
			dxinfo.StartInfo.FileName = "dxinfo.exe";
			dxinfo.StartInfo.Arguments = "";
			dxinfo.StartInfo.UseShellExecute = false;
			dxinfo.StartInfo.RedirectStandardOutput = true;
			dxinfo.StartInfo.CreateNoWindow = true;
			dxinfo.Start();
			// Output is read to the end before WaitForExit, so the child process cannot stall on a
			// full output pipe while this process waits for it to exit.
			string xml = dxinfo.StandardOutput.ReadToEnd();

			// remove garbage from xml
			string xmlEnd = "</GraphicsDeviceCaps>";
			int indexEnd = xml.IndexOf(xmlEnd);
			// Text after the closing root tag is cut off. If the tag is missing or sits at index
			// 0, the string is left whole for LoadXml.
			if (indexEnd > 0) {
				xml = xml.Substring(0, indexEnd + xmlEnd.Length);
			}

			dxinfo.WaitForExit();
			dxinfo.Close();

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);

			// get all DXGI adapters
			XmlNodeList adapters = doc.SelectNodes("//Adapter");
			if (adapters.Count == 0)
			{
				throw new Exception("No DXGI adapters found.");
			}

			int dxgiAdapterIndex = 0;
			foreach (XmlNode adapter in adapters)
			{
				// Only adapters with an Output child are kept, but the counter advances for every
				// Adapter node, so DxgiAdapterIndex is the position among all of them. For
				// example, adapter A without an output followed by adapter B with one gives B
				// index 1.
				if (adapter.SelectNodes("Output").Count > 0)
				{
					sm_instances.Add(new GraphicsDeviceCaps(dxgiAdapterIndex, adapter));
				}
				dxgiAdapterIndex++;
			}
			if (sm_instances.Count == 0)
			{
				throw new Exception("No DXGI adapters with output found.");
			}

			// sort by feature level (descending)
			sm_instances.Sort(
				delegate (GraphicsDeviceCaps x, GraphicsDeviceCaps y)
				{
					// Subtracting x from y sorts in descending order: majors 11 and 10 give 10 -
					// 11 = -1, which places the 11 first.
					if (x.DxFeatureLevel.MajorVersion != y.DxFeatureLevel.MajorVersion)
				        return y.DxFeatureLevel.MajorVersion - x.DxFeatureLevel.MajorVersion;
			        if (x.DxFeatureLevel.MinorVersion != y.DxFeatureLevel.MinorVersion)
				        return y.DxFeatureLevel.MinorVersion - x.DxFeatureLevel.MinorVersion;
                    return 0;
				}
			);

			// remove cards without dx11+ feature level but keep at least one
			for (int i = sm_instances.Count - 1; i > 0; i--)
			{
				// The loop stops before index 0, so the highest-level entry survives even when it
				// is below 11. Levels 11.0, 10.1 and 9.3 leave only 11.0, while 10.1 and 9.3 leave
				// 10.1. A failed constructor leaves level 0.0, so that entry is dropped whenever
				// another adapter exists.
				if (sm_instances[i].DxFeatureLevel.MajorVersion < 11)
				{
					sm_instances.RemoveAt(i);
				}
			}

			// sort by adapter index (ascending)
			sm_instances.Sort(
				delegate (GraphicsDeviceCaps x, GraphicsDeviceCaps y)
				{
					return x.DxgiAdapterIndex - y.DxgiAdapterIndex;
				}
			);
		}


		/**
 		 * Supported DXGI adapter properties, feature level and resolutions
		 * sorted by adapter index in ascending order.
		 */
		public static List<GraphicsDeviceCaps> Instances
		{
			get
			{
				// The getter returns the shared list itself, so a caller's changes are seen by
				// every later reader.
				if (sm_instances.Count == 0)
				{
					throw new Exception("GraphicsDeviceCaps used before initialization.");
				}
				return sm_instances;
			}
		}


		public static GraphicsDeviceCaps BestInstance
		{
			get
			{
				if (sm_instances.Count == 0)
				{
					throw new Exception("GraphicsDeviceCaps not initialized when BestInstance is requested.");
				}
				// sort adapters by feature level descending
				List<GraphicsDeviceCaps> instancesCopy = new List<GraphicsDeviceCaps>(sm_instances);
				// The copy is sorted so that the order seen through Instances stays by adapter
				// index. Higher major, then higher minor, comes first.
				instancesCopy.Sort(
					delegate (GraphicsDeviceCaps x, GraphicsDeviceCaps y) {
						if (x.DxFeatureLevel.MajorVersion != y.DxFeatureLevel.MajorVersion)
							return x.DxFeatureLevel.MajorVersion < y.DxFeatureLevel.MajorVersion ? 1 : -1;
						if (x.DxFeatureLevel.MinorVersion != y.DxFeatureLevel.MinorVersion)
							return x.DxFeatureLevel.MinorVersion < y.DxFeatureLevel.MinorVersion ? 1 : -1;
						return 0;
                    }
				);
				return instancesCopy[0];
			}
		}


	/**
	 * Init from xml part describing adapter capabilities.
	 */
	public GraphicsDeviceCaps(int adapterIndex, XmlNode adapter)
	{
		try
		{
			// parse
			DxgiAdapterIndex = adapterIndex;
			DxgiAdapterDescription = adapter.SelectSingleNode("Description").InnerXml;
			DxgiVendorId = Convert.ToUInt32(adapter.SelectSingleNode("VendorId").InnerXml);
			DxgiDeviceId = Convert.ToUInt32(adapter.SelectSingleNode("DeviceId").InnerXml);
			DxgiSubSysId = Convert.ToUInt32(adapter.SelectSingleNode("SubSysId").InnerXml);
			DxgiRevision = Convert.ToUInt32(adapter.SelectSingleNode("Revision").InnerXml);
			DxgiDedicatedVideoMemory = Convert.ToUInt64(adapter.SelectSingleNode("DedicatedVideoMemory").InnerXml);
			DxgiDedicatedSystemMemory = Convert.ToUInt64(adapter.SelectSingleNode("DedicatedSystemMemory").InnerXml);
			DxgiSharedSystemMemory = Convert.ToUInt64(adapter.SelectSingleNode("SharedSystemMemory").InnerXml);
			string[] dxgiAdapterLuidStrings = adapter.SelectSingleNode("AdapterLuid").InnerXml.Split(new char[] { ',' });
			// The first comma field is the low 32 bits and the second is the high 32 bits. For
			// example, "5,1" gives 5 | (1 << 32) = 4294967301.
			DxgiAdapterLuid = Convert.ToUInt32(dxgiAdapterLuidStrings[0]) | ((long)Convert.ToUInt32(dxgiAdapterLuidStrings[1]) << 32);
			this.DxFeatureLevel = SupportedDxFeatureLevel(adapter);
			this.m_resolutions = SupportedDxResolutions(adapter);

			// make sure standard resolutions 1280x720, 1920x1080 & 2560x1440 are present
			HashSet<Resolution> resolutions = new HashSet<Resolution>(m_resolutions, new ResolutionEqualityComparer());
			// The set uses ResolutionEqualityComparer, so it absorbs parsed copies of these three
			// modes. After the rebuild, the order of m_resolutions comes from HashSet enumeration,
			// not from size.
			resolutions.Add(new Resolution(2560, 1440));
			resolutions.Add(new Resolution(1920, 1080));
			resolutions.Add(new Resolution(1280, 720));
			m_resolutions.Clear();
			m_resolutions.AddRange(resolutions);

			this.ErrorMessage = "";
			this.WasInitializationSuccessful = true;
		}
		catch (Exception ex)
		{
			// defaults
			this.DxFeatureLevel = new DxFeatureLevel(0, 0);
			// Any failure lands here, such as a missing node (SelectSingleNode returns null) or a
			// non-numeric field. Properties assigned before the failure keep their values.
			m_resolutions = new List<Resolution>();

			this.WasInitializationSuccessful = false;
			this.ErrorMessage = ex.Message;
		}
	}


	public bool WasInitializationSuccessful
	{
		get;
		private set;
	}
	public string ErrorMessage
	{
		get;
		private set;
	}

	/**
	 * DXGI adapter index.
	 */
	public int DxgiAdapterIndex
	{
		get;
		private set;
	}

	/**
	 * DXGI adapter description.
	 */
	public string DxgiAdapterDescription
	{
		get;
		private set;
	}

	/**
	 * DXGI vendor id.
	 */
	public UInt32 DxgiVendorId
	{
		get;
		private set;
	}

	/**
	 * DXGI device id.
	 */
	public UInt32 DxgiDeviceId
	{
		get;
		private set;
	}

	/**
	 * DXGI subsystem id.
	 */
	public UInt32 DxgiSubSysId
	{
		get;
		private set;
	}

	/**
	 * DXGI revision.
	 */
	public UInt32 DxgiRevision
	{
		get;
		private set;
	}

	/**
	 * DXGI dedicated video memory in bytes.
	 */
	public UInt64 DxgiDedicatedVideoMemory
	{
		get;
		private set;
	}

	/**
	 * DXGI dedicated system memory in bytes.
	 */
	public UInt64 DxgiDedicatedSystemMemory
	{
		get;
		private set;
	}

	/**
	 * DXGI shared system memory in bytes.
	 */
	public UInt64 DxgiSharedSystemMemory
	{
		get;
		private set;
	}

	/**
	 * DXGI adapter locally unique id.
	 */
	public long DxgiAdapterLuid
	{
		get;
		private set;
	}

	/**
	 * Direct3D feature level.
	 */
	public DxFeatureLevel DxFeatureLevel
	{
		get;
		private set;
	}

	/**
	 * Supported resolutions.
	 */
	public List<Resolution> Resolutions
	{
		get
		{
			return m_resolutions;
		}
	}


	private static DxFeatureLevel SupportedDxFeatureLevel(XmlNode adapter)
	{
		string dxFeatureLevel = adapter.SelectSingleNode("DxFeatureLevel").InnerXml;
		string[] dxFeatureLevelStrings = dxFeatureLevel.Split(new char[] { '.' });
		// The text "11.1" splits into major 11 and minor 1. Text without a dot makes index 1 out
		// of range, and the constructor's catch turns that into level 0.0.
		return new DxFeatureLevel(Convert.ToInt32(dxFeatureLevelStrings[0]), Convert.ToInt32(dxFeatureLevelStrings[1]));
	}

	private static List<Resolution> SupportedDxResolutions(XmlNode adapter)
	{
		if (adapter == null)
		{
			return new List<Resolution>();
		}
		try
		{
			XmlNodeList outputs = adapter.SelectNodes("Output");
			if (outputs.Count == 0)
			{
				return new List<Resolution>();
			}
			// Only the first Output's Mode elements are read, each as "width,height" text.
			XmlNodeList resolutions = outputs[0].SelectNodes("Mode");
			HashSet<Resolution> resolutionSet = new HashSet<Resolution>(new ResolutionEqualityComparer());
			foreach (XmlNode resolution in resolutions)
			{
				string[] resolutionStrings = resolution.InnerXml.Split(new char[] { ',' });
				resolutionSet.Add(new Resolution(Convert.ToInt32(resolutionStrings[0]), Convert.ToInt32(resolutionStrings[1])));
			}
			return new List<Resolution>(resolutionSet);
		} catch (XmlException)
		{
			// Only XmlException is caught here. A FormatException from Convert passes up to the
			// constructor, which then resets both the level and the resolutions.
			return new List<Resolution>();
		}
	}


	private List<Resolution> m_resolutions;
	/// <summary>
	/// Only Initialize fills this list, and its empty starting state is what the two static getters
	/// treat as uninitialized.
	/// </summary>
	private static List<GraphicsDeviceCaps> sm_instances = new List<GraphicsDeviceCaps>();
};
}
