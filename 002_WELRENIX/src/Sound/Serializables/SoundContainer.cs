/*
 * XML model of a sound list: a SoundContainer root holding repeated Sound elements, each with id,
 * asset and tag attributes; tag defaults to empty.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

namespace WELRENIX.Sound.Serializables
{
public class Sound
{
	[XmlAttribute( AttributeName = "id" )]
	public		string		ID;
	
	[XmlAttribute( AttributeName = "asset" )]
	public		string		Asset;

	[XmlAttribute( AttributeName = "tag" )]
	public		string		Tag = string.Empty;
}

[XmlRoot]
public class SoundContainer : GameData.Serializables.IContainer
{
	[XmlElement( "Sound" )]
	public		List<Sound>		Sounds = new List<Sound>();
}
}
