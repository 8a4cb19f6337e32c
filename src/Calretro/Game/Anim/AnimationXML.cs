/*
 * XmlSerializer model for the animation asset: the animation root holds clip elements, each
 * holding cell elements, with settings read from attributes. AnimMoveSprite deserializes it and
 * looks clips up by name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
namespace Calretro.Game.Anim
{
    [XmlRoot("animation")]
    public class AnimationInfo
    {
        [XmlElement("clip")]
        public List<AnimClip> clips = new List<AnimClip>();

        [XmlAttribute("maxColumns")]
        public int maxColumns;
        [XmlAttribute("maxRows")]
        public int maxRows;

        [XmlAttribute("materialName")]
        public string materialName;
        [XmlAttribute("defaultClip")]
        public string defaultClip;

        private Material m_material = null;


        /// <summary>
        /// Grid helpers: maxColumns 4 and maxRows 2 give 8 cells and sizes 0.25 and 0.5; a zero
        /// count gives infinity.
        /// </summary>
        public int AllAnimationCells { get { return maxColumns * maxRows; } }
        public float SizeColumn { get { return 1f / maxColumns; } }
        public float SizeRow { get { return 1f / maxRows; } }

        /// <summary>
        /// Loads the material from Resources on first call and caches it; while the load yields
        /// null, it is tried again on each call.
        /// </summary>
        public Material GetMaterial()
        {
            if (m_material == null)
            {
                m_material = Resources.Load<Material>(materialName);
            }
            return m_material;
        }
    }

    public class AnimCell
    {
        [XmlAttribute("id")]
        public int id;
        [XmlAttribute("waitTime")]
        public float waitTime;
        [XmlAttribute("action")]
        public string action;
        [XmlAttribute("posx")]
        public float posx;
        [XmlAttribute("posy")]
        public float posy;
        [XmlAttribute("param")]
        public string param;

        public override string ToString()
        {
            return string.Format("[AnimCell: id{0}; wait time: {1}]", id, waitTime);
        }
    }

    public class AnimClip
    {
        [XmlAttribute("name")]
        public string name;
        [XmlAttribute("noLoop")]
        public bool noLoop;
        /// <summary>
        /// AnimMoveSprite adds this to the wrapped index, so it selects a position in cells, not a
        /// matching id.
        /// </summary>
        [XmlAttribute("repeatIndexCell")]
        public int repeatIndexCell;  // id of cell which repeat from...

        [XmlElement("cell")]
        public List<AnimCell> cells;
    }
}
