/*
 * Writes one saved strand as a binary record and reads it back, field by field in one fixed order.
 * A change to either method's order or types has to be made in both, or every later field and
 * record is misread. After the length-prefixed name, a record takes 61 bytes: 4 for the length, 32
 * for the points, 16 for the colours, 8 for the two factors and 1 for the flag.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// One strand of a saved haircut. A record starts with the strand's name; records follow one
/// another to the end of the file.
/// </summary>
public class HairSaveData {
	public string name;
	public float length;
	public Vector2[] p;
	public Color32 baseColor;
	public Color32 tipColor;
	public Color32 centerColor1;
	public Color32 centerColor2;
	public float curlFactor;
	public float frizzFactor;
	public bool isShaved;
	
	/// <summary>
	/// p must hold at least four points, or the loop throws before the record is complete.
	/// </summary>
	public void WriteToBinary(BinaryWriter writer) {
		writer.Write(name);
		writer.Write(length);
		// Always the strand's four control points, root first.
		for (int i = 0; i < 4; i++) {
			writer.Write(p[i].x);
			writer.Write(p[i].y);
		}
		WriteColor(writer, baseColor);
		WriteColor(writer, tipColor);
		WriteColor(writer, centerColor1);
		WriteColor(writer, centerColor2);
		writer.Write(curlFactor);
		writer.Write(frizzFactor);
		writer.Write(isShaved);
	}
	
	public static HairSaveData ReadFromBinary(BinaryReader reader) {
		HairSaveData data = new HairSaveData();
		data.name = reader.ReadString();
		data.length = reader.ReadSingle();
		data.p = new Vector2[4];
		for (int i = 0; i < 4; i++) {
			// C# evaluates arguments left to right, so x is read before y, as they were written.
			data.p[i] = new Vector2(reader.ReadSingle(), reader.ReadSingle());
		}
		data.baseColor = ReadColor(reader);
		data.tipColor = ReadColor(reader);
		data.centerColor1 = ReadColor(reader);
		data.centerColor2 = ReadColor(reader);
		data.curlFactor = reader.ReadSingle();
		data.frizzFactor = reader.ReadSingle();
		data.isShaved = reader.ReadBoolean();
		return data;
	}
	
	static void WriteColor(BinaryWriter writer, Color32 color) {
		writer.Write(color.r);
		writer.Write(color.g);
		writer.Write(color.b);
		writer.Write(color.a);
	}
	
	static Color32 ReadColor(BinaryReader reader) {
		return new Color32(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
	}
}
