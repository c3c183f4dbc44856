/*
 * Converts serializable objects to BinaryFormatter bytes and back, either as a raw byte array
 * (EncodeB/DecodeB) or wrapped in a Base64 string (Encode/Decode); each decoder reverses its
 * matching encoder. An object whose type is not serializable makes Serialize throw.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace HRWebUI.HrModules
{
	public class DataCoding
	{
		#region Base64字符串编码
		public static string Encode( object data )
		{
			string edata = null;
			
			// Null input returns null, not an empty string.
			if( data != null )
			{
				IFormatter formatter = new BinaryFormatter();
				using( MemoryStream mem = new MemoryStream() )
				{
					formatter.Serialize( mem, data );
					
					edata = Convert.ToBase64String( mem.ToArray() );
					
					// 关闭内存流
					mem.Close();
				}
			}
			
			return edata;
		}
		#endregion
		
		#region 编码对象
		public static byte[] EncodeB( object data )
		{
			byte[] edata = null;
			
			if( data != null )
			{
				IFormatter formatter = new BinaryFormatter();
				using( MemoryStream mem = new MemoryStream() )
				{
					formatter.Serialize( mem, data );
					
					edata = mem.ToArray();
					
					// 关闭内存流
					mem.Close();
				}
			}
			
			return edata;
		}
		
		#endregion
		
		#region Base64字符串解码
		public static object Decode( string edata )
		{
			//binary decode
			object data = null;
			// An empty string returns null without deserializing; a null string throws on Length,
			// although Encode accepts null.
			if( edata.Length > 0 ) 
			{
				IFormatter formatter = new BinaryFormatter();
				// Text that is not valid Base64 throws FormatException here.
				using( MemoryStream stream = new MemoryStream( Convert.FromBase64String( edata ) ) )
				{
					data = (object)formatter.Deserialize( stream );
					stream.Close();
				}
			}
			
			return data;
		}
		#endregion
		
		#region 解码实体对象
		public static object DecodeB( byte[] edata )
		{
			//binary decode
			object data = null;
			if( edata.Length > 0 ) 
			{
				IFormatter formatter = new BinaryFormatter();
				using( MemoryStream stream = new MemoryStream( edata ) )
				{
					data = (object)formatter.Deserialize( stream );
					stream.Close();
				}
			}			
			return data;
		}

		#endregion
	}
}
