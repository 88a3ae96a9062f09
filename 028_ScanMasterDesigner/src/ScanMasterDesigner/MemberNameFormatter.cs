/*
 * Builds text names for types, fields and methods from reflection data, joining the parts with
 * fixed separator literals. The Type overloads recurse up through declaring types. The field and
 * method overloads start from the declaring type's name and then append the member name. The
 * method overload also adds generic argument names and each parameter as a type name followed by
 * its name.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace ScanMasterDesigner
{
    class MemberNameFormatter
    {
        public static string Compile(Type State)
        {
            return Compile(State, true);
        }
        /// <summary>
        /// A nested type recurses to its declaring type and is joined with "+" when Access is true,
        /// otherwise with the separator literal. For example, type B nested in A in namespace N
        /// with Access true gives N, the separator, A, "+", B.
        /// </summary>
        public static string Compile(Type State, bool Access)
        {
            if (State.DeclaringType != null)
            {
                return MemberNameFormatter.Compile(State.DeclaringType, Access) + (Access ? "+" : "<A<K<N<N<O<1") + State.Name;
            }
            else
            {
                return State.Namespace + "<A<K<N<N<O<1" + State.Name;
                
            }
        }

        public static string Compile(FieldInfo Item)
        {
            return MemberNameFormatter.Compile(Item.DeclaringType, false) + "<A<K<N<N<O<1" + Item.Name;
        }

        public static string Compile(MethodInfo Item)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(MemberNameFormatter.Compile(Item.DeclaringType,false));
            builder.Append("<A<K<N<N<O<1");
            builder.Append(Item.Name);

            if (Item.IsGenericMethod)
            {
                Type[] args = Item.GetGenericArguments();

                builder.Append("<K<B<K<A<\u4bb8");
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0)
                        builder.Append("<A<\u4bbb<A<");

                    builder.Append(args[i].Name);
                }
                builder.Append("<K<B<K<C<O<I<C\u4bba");
            }

            builder.Append("<K<B<K");

            ParameterInfo[] inputs = Item.GetParameters();

            for (int i = 0; i < inputs.Length; i++)
            {
                if (i > 0)
                    builder.Append("<A<\u4bbb<I<M");


                // Falls back to a fixed word when a parameter has no type.
                string str = "objct";
                if (inputs[i].ParameterType != null)
                    str = inputs[i].ParameterType.Name;
                
                builder.Append(str + " " + inputs[i].Name);
            }


            builder.Append("<K<D<K<A<K<B");

            return builder.ToString();
        }
    }
}
