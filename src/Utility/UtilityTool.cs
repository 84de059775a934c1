/*
 * A sealed holder of unrelated static helpers that share no state, with a private constructor so
 * it is never instantiated. The helpers parse enums, resolve local addresses, and use reflection
 * to read properties and create objects. Others produce random two-byte GB2312 text, redial a
 * connection, stamp a watermark onto a JPEG, and split strings on a separator. The rest read
 * images and keys from resource files, compare byte arrays and XOR buffers in place. Each method
 * works only on its arguments, so calls can come in any order.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using CALVADOR.Library.Data;

namespace CALVADOR.Library.Utility
{
    /// <summary>
    /// 功能类。
    /// </summary>
	public sealed class UtilityTool
	{
		#region 构造函数

		private UtilityTool()
		{
		}

		#endregion

		#region 公共方法

		/// <summary>
		/// 将字符串类型的数据库类型转化为枚举。
		/// </summary>
		/// <param name="strValue"></param>
		/// <returns></returns>
		public static DataBaseType ConvertStringToDataBaseType(string strValue)
		{
			// Enum.Parse is case-sensitive and throws ArgumentException for an unknown name; a
			// numeric string is accepted and cast even if it names no member.
			return (DataBaseType)Enum.Parse(typeof(DataBaseType), strValue);
		}

		/// <summary>
		///  获取当前主机的IP Address数组。
		/// </summary>
		/// <returns></returns>
		public static IPAddress[] LocalIP
		{
			get
			{
				// The host name is resolved again on every read; nothing is cached.
				return Dns.Resolve(Dns.GetHostName()).AddressList;	
			}
		}

		/// <summary>
		/// 通过反射获取指定类指定名称的属性值。
		/// </summary>
		/// <param name="obj">需要返回指定属性值的对象。</param>
		/// <param name="strName">属性名称</param>
		/// <returns></returns>
		public static object GetPropertyValue(object obj,string strName)
		{
			object propertyValue = null;
			Type t = obj.GetType();
			// Only a public property is found; a missing name yields null, the same result as a
			// property whose value is null.
			PropertyInfo objPropertyInfo = t.GetProperty(strName);
			if(objPropertyInfo != null)
			{
				propertyValue = objPropertyInfo.GetValue(obj,null);
			}
			return propertyValue;
		}

		#region 生成汉字

		/// <summary>
		/// 生成中国汉字。
		/// </summary>
		/// <param name="nLength"></param>
		/// <returns></returns>
		public static string CreateChineseText(int nLength)
		{
			Encoding gb = Encoding.GetEncoding("gb2312");
			// Each element holds two bytes, and each pair is decoded on its own through GB2312, so
			// the text has one character per pair.
			object[] bytes = CreateRegionCode(nLength);
    
			StringBuilder sb = new StringBuilder(nLength); 
			for (int i = 0; i < bytes.Length; i++)
			{
				sb.Append(gb.GetString((byte[])bytes[i]));
			}
    
			return sb.ToString();
		}

		/// <summary>
		/// Builds each pair from four hex digits taken from rBase, with the allowed digit ranges
		/// chosen by the earlier digits. The first byte is b0–cf, or d0–d6 when its high digit is
		/// d. The second byte's high digit is a–f, and its low digit is 1–f after a, 0–e after f,
		/// and 0–f otherwise.
		/// </summary>
		private static object[] CreateRegionCode(int strlength)
		{
			string[] rBase = new String[16] {"0","1","2","3","4","5","6","7","8","9","a","b","c","d","e","f"};
    
			//每循环一次产生一个含两个元素的十六进制字节数组
			Random rnd = new Random();
			object[] bytes = new object[strlength];
			for (int i = 0; i < strlength; i++)
			{
				int r1 = rnd.Next(11, 14);
				string str_r1 = rBase[r1].Trim();
        
				// Each later digit comes from a new Random seeded by the previous digit, the clock
				// ticks cut to an int, and the position i.
				rnd = new Random(r1 * unchecked((int)DateTime.Now.Ticks) + i);
				int r2 = r1 == 13 ? rnd.Next(0, 7) : rnd.Next(0, 16);
				string str_r2 = rBase[r2].Trim();
        
				rnd = new Random(r2 * unchecked((int)DateTime.Now.Ticks) + i);
				int r3 = r2 == 10 ? rnd.Next(10, 16) : rnd.Next(10, 16);
				string str_r3 = rBase[r3].Trim();
        
				rnd = new Random(r3 * unchecked((int)DateTime.Now.Ticks) + i);
				int r4 = r3 == 10 ? rnd.Next(1, 16) : (r3 == 15 ? rnd.Next(0, 15) : rnd.Next(0, 16));
				string str_r4 = rBase[r4].Trim();
        
				//将两个元素添加到byte数组的一个成员
				byte byte1 = Convert.ToByte((str_r1 + str_r2), 16);
				byte byte2 = Convert.ToByte((str_r3 + str_r4), 16);
				// For example, digits b, 0, a, 1 give the pair 0xB0, 0xA1.
				byte[] utf8tmp = {byte1, byte2};
				bytes.SetValue(utf8tmp, i);
			}
    
			return bytes;
		}

		#endregion

		/// <summary>
		/// 重新设置拨号连接
		/// </summary>
		/// <returns></returns>
		public static int ResetDialUp()
		{
			// Connect's return value is passed straight back; the connection is dropped first,
			// then redialled by the entry name "ADSL".
			DialUpTools objDial = new DialUpTools();

			// 先断开
			objDial.Disconnect();
			// 后重新建立
			return objDial.Connect("ADSL");
		}

		#region 图片加水印

		/// <summary>
		/// 制作水印图片
		/// </summary>
		/// <param name="sourceFile">原始图片路径</param>
		/// <param name="waterMarkFile">水印图片路径</param>
		/// <param name="saveFile">生成的新图片路径</param>
		/// <param name="local">1.左上角 2.左下角 3.右上角 4.右下角 5.居中</param>
		/// <param name="alpha">背景颜色淡度(0~100)</param>
		/// <returns></returns> 
		public static bool MakeWaterImage(string sourceFile,string waterMarkFile,string saveFile,int local,int alpha)
		{
			// Missing files and sources whose extension is not .jpg or .jpeg in any letter case
			// return false without touching either image.
			if(!File.Exists(sourceFile) || !File.Exists(waterMarkFile)) return false;

			FileInfo objFileInfo = new FileInfo(sourceFile);
			if(objFileInfo.Extension.ToLower() != ".jpg" && objFileInfo.Extension.ToLower() != ".jpeg")
				return false;

			FileStream fs = null;
			Bitmap picture = null;
			Bitmap waterMarkPicture = null;
			Graphics g = null;
			try
			{
				// The stream stays open until finally, because a Bitmap made from a stream needs
				// it for the Bitmap's whole life.
				fs  = new FileStream(sourceFile,FileMode.Open,FileAccess.Read);
				picture = new Bitmap(fs);
				int pictureWidth   = picture.Width;
				int pictureHeight  = picture.Height;

				//读取水印图片 
				waterMarkPicture = new Bitmap(waterMarkFile);
				int waterMarkWidth      = waterMarkPicture.Width;
				int waterMarkHeight     = waterMarkPicture.Height;

				//获取Graphic类 
				g =  Graphics.FromImage(picture);

				// 添加水印的起始点的坐标
				int X1 = 0;
				int Y1 = 0;
				// 改变的范围
				int X2 = 0;
				int Y2 = 0;
				// 水印的淡度
				int D = 0;
				// An alpha outside 1–100 falls back to 80. The value is used directly as the ARGB
				// alpha on a 0–255 scale, so 100 is still partly transparent.
				if(alpha < 1 || alpha > 100)
				{
					D = 80;
				}
				else
				{
					D = alpha;
				}

				// A position is chosen only when the picture is larger than the watermark in both
				// dimensions. For an 800×600 picture and a 200×100 mark, local 4 gives (600, 500)
				// and local 5 gives (300, 250). Any other local value keeps the top-left (0, 0).
				if(pictureWidth > waterMarkWidth && pictureHeight > waterMarkHeight)
				{
					switch(local)
					{
							// 左上角
						case 1: 
							X1 = 0;
							Y1 = 0;
							break;
							// 左下角
						case 2: 
							X1 = 0;

							if(pictureHeight - waterMarkHeight > 0)
								Y1 = pictureHeight - waterMarkHeight;
							else
								Y1 = pictureHeight;

							break;
							// 右上角
						case 3: 
							Y1 = 0;
							if(pictureWidth - waterMarkWidth > 0)
								X1 = pictureWidth - waterMarkWidth;
							else
								X1 = pictureWidth;

							break;
							// 右下角
						case 4: 
							if(pictureHeight - waterMarkHeight > 0)
								Y1 = pictureHeight - waterMarkHeight;
							else
								Y1 = pictureHeight;
							if(pictureWidth - waterMarkWidth > 0)
								X1 = pictureWidth - waterMarkWidth;
							else
								X1 = pictureWidth;
							break;
						case 5:
							if(pictureHeight - waterMarkHeight > 0)
								Y1 = (pictureHeight - waterMarkHeight)/2;
							else
								Y1 = pictureHeight;
							if(pictureWidth - waterMarkWidth > 0)
								X1 = (pictureWidth - waterMarkWidth)/2;
							else
								X1 = pictureWidth;
							break;
					}

					if(pictureHeight - waterMarkHeight > 0)
						Y2 = waterMarkHeight;
					else
						Y2 = pictureHeight;

					if(pictureWidth - waterMarkWidth > 0)
						X2 = waterMarkWidth;
					else
						X2 = pictureWidth;
				}
				else
				{
					X1 = 0;
					Y1 = 0;
					X2 = pictureWidth;
					Y2 = pictureHeight;
				}

				// Every watermark pixel in the X2×Y2 region is redrawn onto the picture at the
				// same offset from (X1, Y1).
				for (int i=0; i<X2; i++)
				{ 
					for (int j=0; j<Y2; j++)
					{
						// 进行淡化处理 
						int r,g1,b;
						r = waterMarkPicture.GetPixel(i,j).R;
						g1= waterMarkPicture.GetPixel(i,j).G;
						b = waterMarkPicture.GetPixel(i,j).B;

						// Each channel is raised by 25 only while the result stays below 255: 200
						// becomes 225, but 240 stays 240.
						if(r+25 < 255) r +=25;
						if(g1+25 < 255) g1 +=25;
						if(b+25 < 255) b +=25;
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(D,r,g1,b)))
						using (Pen pen = new Pen(brush))
						{
							g.DrawEllipse(pen,X1 + i,Y1 + j,1,1); 
						}
					}
				}

				// Graphics.Save only records the drawing state; the file itself is written by
				// picture.Save as a JPEG whatever saveFile's extension is.
				g.Save(); 
				picture.Save(saveFile, System.Drawing.Imaging.ImageFormat.Jpeg); 
				return true;
			}
			catch
			{
				// Any failure while reading, drawing or saving returns false, and finally still
				// releases the graphics, both bitmaps and the stream.
				return false;
			}
			finally
			{
				if(g != null) g.Dispose();
				if(picture != null) picture.Dispose();
				if(waterMarkPicture != null) waterMarkPicture.Dispose();
				if(fs != null) fs.Close();
			}
		}

		#endregion

		#region 将HTML分页。

		/// <summary> 
		/// <P>按指定分隔字符串拆分字符串。</P> 
		/// </summary> 
		/// <param name="source">字符串对象</param> 
		/// <param name="split">分隔字符串</param> 
		/// <returns>返回分隔后的数组字符串。</returns> 
		public static string[] SplitPage(string source, string split) 
		{ 
			int split_length = split.Length; 
			// An empty separator would make IndexOf match at every position, so the whole source
			// comes back as one element.
			if (split_length == 0) 
			{ 
				return new string[] {source}; 
			} 
			ArrayList arylist = new ArrayList(); 
			int start_index = 0; 
			int end_index = -1; 
			while(true) 
			{ 
				// Every match adds the text before it, and the scan resumes after the separator,
				// so matches never overlap. Splitting "a<>b<>" on "<>" gives "a", "b" and "".
				end_index = source.IndexOf(split, start_index); 
				if(end_index <= -1) 
				{ 
					break; 
				} 
				arylist.Add(source.Substring(start_index,end_index -start_index)); 
				start_index = end_index + split_length; 
			} 
			// The text after the last separator is always added, even when empty, so the result
			// has one more element than there are matches.
			arylist.Add(source.Substring(start_index)); 

			if (arylist.Count == 0) 
			{ 
				string[] array = {source}; 
				return array; 
			} 

			string[] return_array = new String[arylist.Count]; 
			for( int i = 0; i < arylist.Count; i++ ) 
			{ 
				return_array[i] = arylist[i].ToString(); 
			} 
			return return_array; 
		} 

		#endregion

		#region 资源文件相关

		/// <summary>
		/// 读取资源文件中的图片
		/// </summary>
		/// <param name="file">资源文件</param>
		/// <param name="strResourceName">图片资源名称</param>
		/// <returns></returns>
		public static Bitmap ReadResource(string file,string strResourceName)
		{
			Bitmap objReturnBitmap = null;
			// Null is returned when the file is missing or no key equals strResourceName exactly.
			if(!File.Exists(file)) return objReturnBitmap;

			IResourceReader objResource = new ResourceReader(file); 
			try
			{
				IDictionaryEnumerator objEnumerator = objResource.GetEnumerator();
				while(objEnumerator.MoveNext())
				{
					if(objEnumerator.Key.ToString() == strResourceName)
					{
						// Only the first matching key is used; its value must be a byte array,
						// otherwise the cast throws.
						objReturnBitmap = new Bitmap(new MemoryStream((byte[])objEnumerator.Value)); 
						break;
					}
				}
			}
			finally
			{
				objResource.Dispose();
			}

			return objReturnBitmap;
		}

		/// <summary>
		/// 读取资源文件中的所有资源存储键名称
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public static ArrayList ReadResource(string file)
		{
			ArrayList objReturnArrayList = new ArrayList() ;

			// Unlike the overload above, this one does not check that the file exists, so the
			// ResourceReader constructor throws for a missing file.
			IResourceReader objResource = new ResourceReader(file); 
			try
			{
				IDictionaryEnumerator objEnumerator = objResource.GetEnumerator();
				while(objEnumerator.MoveNext())
				{
					objReturnArrayList.Add(objEnumerator.Key.ToString()) ;
				}
			}
			finally
			{
				objResource.Dispose();
			}

			return objReturnArrayList ;
		}


		/// <summary>
		/// 从可编译资源中读取指定名称的图片
		/// </summary>
		/// <param name="baseName"></param>
		/// <param name="strResourceName"></param>
		/// <param name="p_Assembly"></param>
		/// <returns></returns>
		public static Bitmap ReadResource(string baseName, string strResourceName, System.Reflection.Assembly p_Assembly)
		{            
			Bitmap objReturnBitmap = null;
			ResourceManager objResourceManager = new ResourceManager(baseName, p_Assembly);
			// When no resource has that name, GetObject returns null and the MemoryStream
			// constructor throws.
			objReturnBitmap = new Bitmap(new MemoryStream((byte[])objResourceManager.GetObject(strResourceName)));
			objResourceManager.ReleaseAllResources();

			return objReturnBitmap;
		}

		#endregion

		#region 字节数组比较相关

		/// <summary>
		/// 比较两个字节数组是否相等
		/// </summary>
		/// <param name="p_Source"></param>
		/// <param name="p_Target"></param>
		/// <returns></returns>
		public static bool CompareBytesEqual(byte[] p_Source, byte[] p_Target)
		{   
			// Two empty arrays, or any null argument, return false, so only non-empty arrays of
			// equal length and equal bytes count as equal.
			if (p_Source == null | p_Target == null) 
			{
				return false;
			}
			else if (p_Source.Length == 0 | p_Target.Length == 0) 
			{
				return false;
			}
			else if (p_Source.Length != p_Target.Length) 
			{
				return false;
			}
			else 
			{
				for (int i = 0; i < p_Source.Length; i++) 
				{
					if (p_Source[i] != p_Target[i]) 
					{
						return false;
					}
				}
			}
			return true;
		}
		#endregion

		#region 对象操作

		/// <summary>
		/// 通过程序集名称和类名称创建指定对象。
		/// </summary>
		/// <param name="strAssemblyFile"></param>
		/// <param name="strClassName"></param>
		/// <returns></returns>
		public static object CreateObject(string strAssemblyFile,string strClassName)
		{
			Assembly objAssembly = Assembly.LoadFile(strAssemblyFile);
			// The class name is matched case-sensitively, and the public parameterless constructor
			// is called; CreateInstance returns null if the type is not found. Assembly.LoadFile
			// expects an absolute path.
			return objAssembly.CreateInstance(strClassName,false,BindingFlags.CreateInstance|BindingFlags.Public|BindingFlags.Instance,null,null,null,null);
		}

		#endregion

		#region XOR位算数

		/// <summary>
		/// XORs every byte in place; calling it again with the same key restores the buffer, since
		/// 0x41 ^ 0x20 = 0x61 and 0x61 ^ 0x20 = 0x41.
		/// </summary>
		public static void XORCrypt(byte[] buffer, byte key)
		{
			for(int i =0; i < buffer.Length; i++)
			{
				buffer [i] ^= key;
			}
		}

		/// <summary>
		/// Changes the bytes from start through the end of the buffer.
		/// </summary>
		public static void XORCrypt(byte[] buffer, byte key, int start)
		{
			for(int i = start; i < buffer.Length; i++)
			{
				buffer [i] ^= key;
			}
		}

		public static void XORCrypt(byte[] buffer, byte key, int start, int length)
		{
			// k counts the bytes already changed, so at most length bytes are altered and the
			// buffer's end also stops the loop. A 10-byte buffer with start 8 and length 5 changes
			// only indices 8 and 9, and a length of 0 changes nothing.
			int	k = 1;
			for(int i =start; i < buffer.Length; i++)
			{
				if(k > length) break;

				buffer [i] ^= key;
				k++;
			}
		}

		#endregion

		#endregion
	}
}
