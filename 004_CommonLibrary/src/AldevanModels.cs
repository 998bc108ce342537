/*
 * Declares data shapes shared across the program: a JSON-mapped app description (clOpenApp holding
 * clItem entries, each with optional clDependency rules) and two search filter values built on
 * StringFilterValue that keep autocomplete hits in their properties rather than in their
 * serialized text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Search.FilterValues;
using System.Xml.Serialization;

namespace CommonLibrary
{
    public class clOpenApp
    {
        public string appName;
        public string appVersion;
        public List<clItem> items;
    }

    public class clItem
    {
        public string xPath;
        /// <summary>
        /// Read from and written to the JSON key "enum"; clDependency uses the same mapping.
        /// </summary>
        [JsonProperty("enum")]
        public List<string> lstData;
        public List<clDependency> dependency;
    }

    public class clDependency
    {
        public string condition;
        [JsonProperty("enum")]
        public List<string> lstData;
    }

    public class AreaHitmapFilterValue : StringFilterValue
    {
        public AreaHitmapFilterValue() { }

        public Dictionary<Guid, string> dicHitmap { get; set; }  //자동완성에 Hit된 CameraGuid, Base64Hitmap List 키워드.

        /// <summary>
        /// Reports failure without reading data, so the dictionary is never restored from
        /// serialized text.
        /// </summary>
        public override bool Deserialize(string data)
        {
            return false;
        }

        public override string FallbackDisplayValue()
        {
            return "";
        }

        public override string Serialize()
        {
            // Emits only the number of entries, e.g. "3" for three cameras; a null dicHitmap
            // throws here.
            return dicHitmap.Count.ToString();
        }
    }

    public class ManufacturerModelFilterValue : StringFilterValue
    {
        public ManufacturerModelFilterValue() { }

        public List<string> lstFFManufacturer { get; set; } //자동완성에 Hit된 Manufacturer 키워드.
        public List<string> lstFFModel { get; set; } //자동완성에 Hit된 Model 키워드.

        /// <summary>
        /// Like AreaHitmapFilterValue, this returns false and restores nothing; Serialize below
        /// likewise yields an empty string.
        /// </summary>
        public override bool Deserialize(string data)
        {
            return false;
        }

        public override string FallbackDisplayValue()
        {
            return base.Text;
        }

        public override string Serialize()
        {
            return "";
        }
    }
}
