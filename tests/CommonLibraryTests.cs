using System;
using System.Collections.Generic;
using System.Globalization;
using CommonLibrary;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class CommonLibraryTests
    {
        [Fact]
        public void Language_gives_the_culture_text_falling_back_to_English()
        {
            var language = Language.GetInstance();
            Assert.True(language.InitLanguage());
            try
            {
                language.SetLanguage(new CultureInfo("ko-KR"));
                Assert.Equal("히터", language.GetText("IDS_CMS_HEATER"));
                Assert.Equal(LANGUAGE_TYPE.KOREAN, language.nLanguageType);

                // German is mapped but the table has no German text; fr-CA is not mapped at all.
                language.SetLanguage(new CultureInfo("de-DE"));
                Assert.Equal("Heater", language.GetText("IDS_CMS_HEATER"));
                language.SetLanguage(new CultureInfo("fr-CA"));
                Assert.Equal("Heater", language.GetText("IDS_CMS_HEATER"));
                Assert.Equal(LANGUAGE_TYPE.ENGLISH, language.nLanguageType);

                Assert.Equal("No text", language.GetText("IDS_CMS_UNKNOWN"));
            }
            finally
            {
                language.SetLanguage(new CultureInfo("en-US"));
            }
        }

        [Fact]
        public void Person_tag_packs_and_unpacks_with_its_flags()
        {
            var person = new person_v1 { Likelihood = 87, Gender = 2, UpColor1 = 1, UpColor2 = 8, LowColor1 = 3, UpLen = 1, LowLen = 2, Hat = 1, Bag = 2 };
            var read = new person_v1();
            read.SetUInt64(person.GetUInt64());

            Assert.Equal(new ulong[] { 1, 87, 2, 1, 8, 3, 0, 1, 2, 1, 2 }, new[] { read.Version, read.Likelihood, read.Gender, read.UpColor1, read.UpColor2, read.LowColor1, read.LowColor2, read.UpLen, read.LowLen, read.Hat, read.Bag });
            Assert.True(read.isMale && read.isUpBlack && read.isUpBlue && read.isLowWhite && read.isUpLong && read.isLowShort && read.isHat && read.isNoBag);
            Assert.False(read.isFemale || read.isUpGray || read.isLowBlack || read.isNoHat || read.isBag);
        }

        [Fact]
        public void Face_vehicle_and_plate_tags_pack_and_unpack()
        {
            var face = new face_v1();
            face.SetUInt64(new face_v1 { Likelihood = 50, Gender = 1, Age = 7, Hat = 2, Glass = 1, Mask = 3 }.GetUInt64());
            Assert.Equal(new ulong[] { 1, 50, 1, 7, 2, 1, 3 }, new[] { face.Version, face.Likelihood, face.Gender, face.Age, face.Hat, face.Glass, face.Mask });

            var vehicle = new vehicle_v1();
            vehicle.SetUInt64(new vehicle_v1 { Likelihood = 99, Type = 3, Color1 = 4, Color2 = 15 }.GetUInt64());
            Assert.Equal(new ulong[] { 1, 99, 3, 4, 15 }, new[] { vehicle.Version, vehicle.Likelihood, vehicle.Type, vehicle.Color1, vehicle.Color2 });

            var plate = new licenseplate_v1();
            plate.SetUInt64(new licenseplate_v1 { Likelihood = 4095 }.GetUInt64());
            Assert.Equal(new ulong[] { 1, 4095 }, new[] { plate.Version, plate.Likelihood });
        }

        [Fact]
        public void Text_tags_are_read_only_with_their_part_count()
        {
            var vehicle = new ffVehicle_v1();
            vehicle.SetCustomTag("12AB3456;KR;11;white;sedan;Brand;Model;");
            vehicle.SetCustomTag("99ZZ9999;US");
            Assert.Equal(new[] { "12AB3456", "KR", "11", "white", "sedan", "Brand", "Model" }, new[] { vehicle.plateNumber, vehicle.countryCode, vehicle.regionCode, vehicle.color, vehicle.type, vehicle.brand, vehicle.model });

            var detector = new WiseDetector_v1();
            detector.SetCustomTag("Person;87");
            detector.SetCustomTag("Vehicle;50;extra");
            Assert.Equal("Person", detector.ObjectType);
            Assert.Equal("87", detector.Likelihood);
        }

        [Fact]
        public void Hitmap_marks_boxes_and_cells_and_survives_base64()
        {
            var box = new ObjHitmap32x32();
            box.SetBox(0.25, 0, 0.5, 0.125);
            // Columns 8 to 16 and rows 0 to 2, edges included.
            Assert.Equal(new uint[] { 0x00FF8000, 0x00FF8000, 0x00FF8000, 0 }, new[] { box.lstHitmap[0], box.lstHitmap[1], box.lstHitmap[2], box.lstHitmap[3] });

            var thin = new ObjHitmap32x32();
            thin.SetBox(0.25, 0, 0.26, 0.5);
            Assert.False(thin.IsHit(box));

            var cell = new ObjHitmap32x32();
            cell.SetBoxForClient(3, 5, 3, 5);
            Assert.Equal(0x10000000u, cell.lstHitmap[5]);
            Assert.False(cell.IsHit(box));
            var span = new ObjHitmap32x32();
            span.SetBoxForClient(3, 5, 4, 6);
            Assert.Equal(new uint[] { 0, 0x18000000, 0x18000000, 0 }, new[] { span.lstHitmap[4], span.lstHitmap[5], span.lstHitmap[6], span.lstHitmap[7] });

            var copy = new ObjHitmap32x32();
            copy.SetBase64(box.GetBase64());
            Assert.Equal(box.lstHitmap, copy.lstHitmap);
            Assert.True(copy.IsHit(box));
        }

        [Fact]
        public void OpenApp_reads_enum_keys_into_lists()
        {
            var app = JsonConvert.DeserializeObject<clOpenApp>("{'appName':'WiseDetector','appVersion':'1.0','items':[{'xPath':'/object','enum':['Person','Vehicle'],'dependency':[{'condition':'day','enum':['Face']}]}]}");

            Assert.Equal("WiseDetector", app.appName);
            Assert.Equal(new[] { "Person", "Vehicle" }, app.items[0].lstData);
            Assert.Equal(new[] { "Face" }, app.items[0].dependency[0].lstData);
        }

        [Fact]
        public void Area_filter_value_serializes_its_camera_count()
        {
            var value = new AreaHitmapFilterValue { dicHitmap = new Dictionary<Guid, string> { { Guid.NewGuid(), "a" }, { Guid.NewGuid(), "b" } } };
            Assert.Equal("2", value.Serialize());
            Assert.False(value.Deserialize("2"));
        }
    }
}
