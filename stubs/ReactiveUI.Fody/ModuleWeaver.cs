// Stand-in for the unserved ReactiveUI.Fody NuGet package, written for this project; not the original code.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace ReactiveUI.Fody
{
    /// <summary>
    /// Rewrites the setter of every auto-property marked [Reactive] to
    /// <c>this.RaiseAndSetIfChanged(ref backingField, value, "Name");</c>.
    /// </summary>
    public class ModuleWeaver : BaseModuleWeaver
    {
        const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

        public override IEnumerable<string> GetAssembliesForScanning()
        {
            yield return "netstandard";
            yield return "mscorlib";
            yield return "ReactiveUI";
        }

        // Fody would otherwise drop the reference to the assembly named like the weaver ("ReactiveUI").
        public override bool ShouldCleanReference => false;

        /// <summary>
        /// Only [Reactive] auto-properties are woven in this stub. The ReactiveUI.Fody package also
        /// rewrites [ObservableAsProperty] properties, and those are left untouched here.
        /// </summary>
        public override void Execute()
        {
            MethodReference raiseAndSet = null;
            foreach (var type in ModuleDefinition.GetTypes())
            {
                foreach (var property in type.Properties)
                {
                    if (!property.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName))
                        continue;
                    var where = property.SetMethod ?? property.GetMethod;
                    var name = $"{type.FullName}.{property.Name}";
                    if (type.IsValueType || !IsReactiveObject(type))
                    {
                        WriteError($"[Reactive] on {name}: the declaring type must be a class deriving from ReactiveUI.ReactiveObject or implementing ReactiveUI.IReactiveObject.", where);
                        continue;
                    }
                    var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
                    var setter = property.SetMethod;
                    if (field == null || setter == null || setter.IsStatic || !setter.HasBody)
                    {
                        WriteError($"[Reactive] on {name}: only an instance auto-property with a setter (e.g. {{ get; set; }}) can be woven.", where);
                        continue;
                    }
                    raiseAndSet = raiseAndSet ?? FindRaiseAndSetIfChanged();
                    if (raiseAndSet == null)
                    {
                        WriteError($"[Reactive] on {name}: ReactiveUI.IReactiveObjectExtensions.RaiseAndSetIfChanged not found in the referenced ReactiveUI assembly.", where);
                        return;
                    }
                    Weave(type, property, field, setter, raiseAndSet);
                }
            }
        }

        static bool IsReactiveObject(TypeDefinition type)
        {
            for (var t = type; t != null; t = t.BaseType?.Resolve())
            {
                if (t.FullName == "ReactiveUI.ReactiveObject" || t.Interfaces.Any(i => IsReactiveInterface(i.InterfaceType.Resolve())))
                    return true;
            }
            return false;
        }

        static bool IsReactiveInterface(TypeDefinition iface) =>
            iface != null && (iface.FullName == "ReactiveUI.IReactiveObject" ||
                              iface.Interfaces.Any(i => IsReactiveInterface(i.InterfaceType.Resolve())));

        MethodReference FindRaiseAndSetIfChanged()
        {
            var reference = ModuleDefinition.AssemblyReferences.FirstOrDefault(a => a.Name == "ReactiveUI");
            var assembly = reference == null ? null : ModuleDefinition.AssemblyResolver.Resolve(reference);
            var extensions = assembly?.MainModule.GetType("ReactiveUI.IReactiveObjectExtensions");
            var method = extensions?.Methods.FirstOrDefault(m =>
                m.Name == "RaiseAndSetIfChanged" && m.IsStatic && m.GenericParameters.Count == 2 && m.Parameters.Count == 4);
            return method == null ? null : ModuleDefinition.ImportReference(method);
        }

        void Weave(TypeDefinition type, PropertyDefinition property, FieldDefinition field, MethodDefinition setter, MethodReference raiseAndSet)
        {
            // Inside a generic type, refer to the type and its field through the type's self-instantiation (Foo<T>).
            TypeReference self = type;
            FieldReference fieldRef = field;
            if (type.HasGenericParameters)
            {
                var instance = new GenericInstanceType(type);
                foreach (var parameter in type.GenericParameters)
                    instance.GenericArguments.Add(parameter);
                self = instance;
                fieldRef = new FieldReference(field.Name, field.FieldType, instance);
            }

            var call = new GenericInstanceMethod(raiseAndSet);
            call.GenericArguments.Add(self);
            call.GenericArguments.Add(property.PropertyType);

            var body = setter.Body;
            body.Instructions.Clear();
            body.Variables.Clear();
            body.ExceptionHandlers.Clear();
            setter.DebugInformation.SequencePoints.Clear();
            setter.DebugInformation.Scope = null;

            var il = body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, fieldRef);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
        }
    }
}
