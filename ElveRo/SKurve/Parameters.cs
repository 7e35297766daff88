/*
 * Stores seven numeric motion settings and persists them as binary-serialized files. Save and Load
 * show a file dialog and pass the chosen path to QSave or QLoad, which do the stream work, report
 * failures in a message box and record the path so FileName reflects the last file used. On load,
 * a nested binder admits only the Parameters type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace ElveRo.SKurve
{
	[Serializable]
	internal class Parameters
	{
		private ushort	m_Acceleration;
		private ushort	m_Deceleration;
		private byte	m_Jerk_acc;
		private byte	m_Jerk_dec;
		private ushort	m_Vmax;
		private ushort	m_Vmin;
		private uint	m_Steps;
		/// <summary>
		/// Excluded from serialization, so the path never goes into the file; QLoad sets it after
		/// reading.
		/// </summary>
		[NonSerialized]
		private string	m_fileName;
		
		public Parameters(ushort Acceleration, ushort Deceleration, byte Jerk_acc, byte Jerk_dec, uint Steps, ushort Vmax, ushort Vmin)
		{
			m_Acceleration	= Acceleration;
			m_Deceleration	= Deceleration;
			m_Jerk_acc		= Jerk_acc;
			m_Jerk_dec		= Jerk_dec;
			m_Steps			= Steps;
			m_Vmax			= Vmax;
			m_Vmin			= Vmin;
			m_fileName		= string.Empty;
		}
		public Parameters()
		{
			m_Acceleration	= 0;
			m_Deceleration	= 0;
			m_Jerk_acc		= 0;
			m_Jerk_dec		= 0;
			m_Steps			= 0;
			m_Vmax			= 0;
			m_Vmin			= 0;
			m_fileName		= string.Empty;
		}
		/// <summary>
		/// Returns false if either creating the file or serializing throws, after a message naming
		/// the failed step; once the file is created, P keeps the new path even if serializing then
		/// fails.
		/// </summary>
		public static bool QSave(string fileName, Parameters P)
		{
			Stream			stream	= null;
			bool			retValue	= true;
			try
			{
				using(stream = File.Create(fileName))
				{
					P.m_fileName = fileName;
					BinaryFormatter	binaryFormatter	= new BinaryFormatter();
					try
					{
						binaryFormatter.Serialize(stream, P);
					}
					catch(Exception e)
					{
						retValue = false;
						MessageBox.Show("Could not serialize data.\n" + e.Message, "Error saving settings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					finally
					{
						stream.Close();
					}
				}
			}
			catch(Exception e)
			{
				retValue = false;
				MessageBox.Show("Could not write file.\n" + e.Message, "Error saving settings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return retValue;
		}
		/// <summary>
		/// A failed write shows only through QSave's message box; cancelling the dialog writes
		/// nothing.
		/// </summary>
		public static void Save(string fileName, Parameters P)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.FileName = fileName;
			saveFileDialog1.RestoreDirectory = true;
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				QSave(saveFileDialog1.FileName, P);
			}
		}
		/// <summary>
		/// Starts from an all-zero instance, so when the file cannot be opened the caller gets
		/// zeros instead of an exception.
		/// </summary>
		public static Parameters QLoad(string fileName)
		{
			Parameters P = new Parameters();
			Stream			stream	= null;
			try
			{
				using(stream	= File.OpenRead(fileName))
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					// Limits type resolution to Parameters; any other type named in the stream
					// throws SerializationException, caught below and shown as a deserialize
					// error.
					binaryFormatter.Binder = new ParametersBinder();
					try
					{
						P = binaryFormatter.Deserialize(stream) as Parameters;
						P.m_fileName = fileName;
					}
					catch(Exception e)
					{
						MessageBox.Show("Could not deserialize data.\n" + e.Message, "Error loading settings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					finally
					{
						stream.Close();
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Could not open file.\n" + e.Message, "Error reading settings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return P;
		}
		/// <summary>
		/// Returns an all-zero instance when the dialog is cancelled, otherwise whatever QLoad
		/// returns.
		/// </summary>
		public static Parameters Load(string fileName)
		{
			Parameters P = new Parameters();
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.FileName = fileName;
			openFileDialog1.RestoreDirectory = true;
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				P = QLoad(openFileDialog1.FileName);
			}
			return P;
		}
		/// <summary>
		/// Empty until the instance has been passed to QSave or returned by QLoad.
		/// </summary>
		public string FileName
		{
			get { return m_fileName; }
		}
		public ushort Acceleration
		{
			get { return m_Acceleration; }
			set { m_Acceleration = value; }
		}
		public ushort Deceleration
		{
			get { return m_Deceleration; }
			set { m_Deceleration = value; }
		}
		public byte Jerk_acc
		{
			get { return m_Jerk_acc; }
			set { m_Jerk_acc = value; }
		}
		public byte Jerk_dec
		{
			get { return m_Jerk_dec; }
			set { m_Jerk_dec = value; }
		}
		public uint Steps
		{
			get { return m_Steps; }
			set { m_Steps = value; }
		}
		public ushort Vmax
		{
			get { return m_Vmax; }
			set { m_Vmax = value; }
		}
		public ushort Vmin
		{
			get { return m_Vmin; }
			set { m_Vmin = value; }
		}

		private sealed class ParametersBinder : SerializationBinder
		{
			/// <summary>
			/// Matches on the full type name alone and ignores the assembly name.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if(typeName == typeof(Parameters).FullName)
				{
					return typeof(Parameters);
				}
				throw new SerializationException("Unexpected type in settings file: " + typeName);
			}
		}
	}
}
