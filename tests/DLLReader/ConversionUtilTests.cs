using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using DLLReader;
using Xunit;

namespace Tests.DLLReader
{
    public class ConversionUtilTests
    {
        public static double Scale(int count, string name, double[] values) => 0;

        [Fact]
        public void MapsAMethodSignatureToScriptTypesAndBack()
        {
            MethodInfo method = typeof(ConversionUtilTests).GetMethod(nameof(Scale));
            var types = new Collection<DotNetDataType>();
            foreach (ParameterInfo p in method.GetParameters())
            {
                types.Add(ConversionUtil.GetDataTypeFromSystemDataType(p.ParameterType));
            }

            Assert.Equal("Int32 String DoubleArray", string.Join(" ", types));
            Assert.Equal(DotNetDataType.Double, ConversionUtil.GetDataTypeFromSystemDataType(method.ReturnType));
            Assert.Equal(new[] { typeof(int), typeof(string), typeof(double[]) }, ConversionUtil.ConvertToSystemDataTypes(types));
            Assert.Equal("Scale", DllHelper.GetClassNameWithoutNamespace("Tests.Scale"));
        }

        [Fact]
        public void NamesMapByTheirOwnRulesAndUnknownNamesGiveUnknownType()
        {
            Assert.Equal(DotNetDataType.Int32, ConversionUtil.GetDataTypeFromName("INT"));
            Assert.Equal(DotNetDataType.CharRegular, ConversionUtil.GetDataTypeFromName("char"));
            Assert.Equal(typeof(byte), ConversionUtil.GetSystemDataType(DotNetDataType.CharRegular));
            Assert.Equal(DotNetDataType.BoolArray, ConversionUtil.GetDataTypeFromSystemDataType("BoolArray"));
            Assert.Equal(DotNetDataType.UnknownType, ConversionUtil.GetDataTypeFromSystemDataType("bool"));
            Assert.Equal(DotNetDataType.UnknownType, ConversionUtil.GetDataTypeFromName("decimal"));
            Assert.Equal(DotNetDataType.UnknownType, ConversionUtil.TypeConvert(typeof(int[])));
            Assert.Null(ConversionUtil.GetSystemDataType(DotNetDataType.IntPtr));
            Assert.Equal(MemberTypes.Property, ConversionUtil.GetMemberType("method"));
        }

        [Fact]
        public void SerialisesArraysWithTheirOwnLayouts()
        {
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, ConversionUtil.SerializeToByteArray(new[] { 1, 2 }));
            Assert.Equal(24, ConversionUtil.SerializeToByteArray(new[] { 1.0, 2.0, 3.0 }).Length);

            byte[] text = ConversionUtil.SerializeToByteArray(new[] { "ab", "c" });
            using (var reader = new BinaryReader(new MemoryStream(text)))
            {
                Assert.Equal(2, reader.ReadInt32());
                Assert.Equal(4, reader.ReadInt32());
                Assert.Equal("ab", System.Text.Encoding.Unicode.GetString(reader.ReadBytes(4)));
                Assert.Equal(2, reader.ReadInt32());
                Assert.Equal("c", System.Text.Encoding.Unicode.GetString(reader.ReadBytes(2)));
            }
        }
    }
}
