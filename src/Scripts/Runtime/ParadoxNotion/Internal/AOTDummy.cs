/*
 * Makes the NodeCanvas blackboard accessors and many NodeCanvas generic types appear in code as
 * closed instantiations for a fixed list of nineteen type arguments. The list is bool, float, int
 * and sixteen Unity types, and it runs in the same order throughout the file. Two private methods
 * call IBlackboard.GetVariable<T> and GetValue<T> once per type on a null local. Twenty-four
 * blocks of empty nested classes each derive from one generic base closed over the same nineteen
 * types. Nothing in this file calls the methods or creates the classes; they matter only because
 * compiling them references each closed form, which ahead-of-time compilation needs before it will
 * generate that generic code.
 */
using System;

namespace ParadoxNotion.Internal
{
    //Spoof code
    class AOTDummy
{
    /// <summary>
    /// Typed as object and left null so every call below can pass (string)o. Casting a null object
    /// reference to string succeeds and yields a null string, so the argument has static type
    /// string without a literal. In this file only the initializer assigns the field, so every
    /// argument passed below is null.
    /// </summary>
    object o= null; //saves our life...
    /// <summary>
    /// Private by default and not called anywhere in this file. Its body exists so the nineteen
    /// closed forms of GetVariable&lt;T&gt; are referenced. Each result is discarded because only
    /// the presence of the call matters. The argument list mirrors the type list of every class
    /// block below, so a type added to a block belongs here as well.
    /// </summary>
    void NodeCanvas_Framework_IBlackboard_GetVariable_1()
    {
        // The local is typed as the IBlackboard interface, so each call resolves against that
        // static type rather than against any concrete blackboard class. A null value is enough
        // because the calls only have to compile; nothing here depends on what they return.
        NodeCanvas.Framework.IBlackboard arg0 = null;
        // (string)o gives the argument the static type string, so overload resolution chooses the
        // GetVariable form whose first parameter accepts a string. A bare null literal would
        // convert to any reference-typed parameter and could match a different overload.
        arg0.GetVariable<bool>((string)o); 	//Boolean
        // float is the C# alias of System.Single, which is why the trailing comment says Single.
        // The class names in the blocks below use the same Single suffix for this type.
        arg0.GetVariable<float>((string)o); //Single
        // int is the alias of System.Int32. The trailing comments always give the runtime type
        // name rather than the C# keyword, matching the suffixes of the nested class names.
        arg0.GetVariable<int>((string)o); //Int32
        // Vector2, Vector3 and Vector4 are Unity structs. Each value-type argument is a separate
        // instantiation, so each vector needs its own line; one entry would not cover the others.
        arg0.GetVariable<UnityEngine.Vector2>((string)o); 	//Vector2
        arg0.GetVariable<UnityEngine.Vector3>((string)o); 	//Vector3
        arg0.GetVariable<UnityEngine.Vector4>((string)o); 	//Vector4
        // Quaternion is a Unity struct, so like the vectors it gets an instantiation of its own
        // rather than sharing one with any other argument.
        arg0.GetVariable<UnityEngine.Quaternion>((string)o); 	//Quaternion
        // Keyframe, Bounds, Color and Rect are also Unity structs, each with its own entry.
        // Removing a line drops only that one closed form of the method.
        arg0.GetVariable<UnityEngine.Keyframe>((string)o); 	//Keyframe
        arg0.GetVariable<UnityEngine.Bounds>((string)o); 	//Bounds
        arg0.GetVariable<UnityEngine.Color>((string)o); 	//Color
        arg0.GetVariable<UnityEngine.Rect>((string)o); 	//Rect
        // ContactPoint and the 2D form after it are separate Unity structs, so they need separate
        // entries even though their names differ only by the 2D suffix.
        arg0.GetVariable<UnityEngine.ContactPoint>((string)o); 	//ContactPoint
        arg0.GetVariable<UnityEngine.ContactPoint2D>((string)o); 	//ContactPoint2D
        // Collision and Collision2D are Unity classes, not structs, so these two entries pass
        // reference-type arguments. That works only while GetVariable<T> puts no struct-only
        // constraint on T; adding such a constraint would stop this line from compiling.
        arg0.GetVariable<UnityEngine.Collision>((string)o); 	//Collision
        arg0.GetVariable<UnityEngine.Collision2D>((string)o); 	//Collision2D
        // RaycastHit and RaycastHit2D are Unity structs, and they stand in the list between the
        // two Collision classes and the Space enum.
        arg0.GetVariable<UnityEngine.RaycastHit>((string)o); 	//RaycastHit
        arg0.GetVariable<UnityEngine.RaycastHit2D>((string)o); 	//RaycastHit2D
        // Space is a Unity enum, so this entry instantiates the method with an enum type argument.
        // Any constraint later placed on T must still admit enums or this line fails to compile.
        arg0.GetVariable<UnityEngine.Space>((string)o); 	//Space
        // LayerMask is a Unity struct and is the last entry. The order used here, primitives,
        // vectors, rotation and geometry types, physics types, enum, then mask, repeats in every
        // list below.
        arg0.GetVariable<UnityEngine.LayerMask>((string)o); 	//LayerMask
    }
    /// <summary>
    /// Walks the same nineteen arguments as the method above, but for GetValue&lt;T&gt;. The two
    /// lists have to change together: a type present in only one method leaves the other generic
    /// method without that closed form.
    /// </summary>
    void NodeCanvas_Framework_IBlackboard_GetValue_2()
    {
        // As above, a null IBlackboard local is enough, because the method only needs to compile
        // and is not called in this file.
        NodeCanvas.Framework.IBlackboard arg0 = null;
        // The string-typed null from (string)o again picks the GetValue overload whose first
        // parameter takes a string. Each result is discarded.
        arg0.GetValue<bool>((string)o); 		//Boolean
        arg0.GetValue<float>((string)o); 	//Single
        arg0.GetValue<int>((string)o); 	//Int32
        arg0.GetValue<UnityEngine.Vector2>((string)o); 		//Vector2
        arg0.GetValue<UnityEngine.Vector3>((string)o); 		//Vector3
        arg0.GetValue<UnityEngine.Vector4>((string)o); 		//Vector4
        arg0.GetValue<UnityEngine.Quaternion>((string)o); 		//Quaternion
        arg0.GetValue<UnityEngine.Keyframe>((string)o); 		//Keyframe
        arg0.GetValue<UnityEngine.Bounds>((string)o); 		//Bounds
        arg0.GetValue<UnityEngine.Color>((string)o); 		//Color
        arg0.GetValue<UnityEngine.Rect>((string)o); 		//Rect
        arg0.GetValue<UnityEngine.ContactPoint>((string)o); 		//ContactPoint
        arg0.GetValue<UnityEngine.ContactPoint2D>((string)o); 		//ContactPoint2D
        // Like the matching GetVariable entry, this reference-type argument requires GetValue<T>
        // to accept classes as well as structs.
        arg0.GetValue<UnityEngine.Collision>((string)o); 		//Collision
        arg0.GetValue<UnityEngine.Collision2D>((string)o); 		//Collision2D
        arg0.GetValue<UnityEngine.RaycastHit>((string)o); 		//RaycastHit
        arg0.GetValue<UnityEngine.RaycastHit2D>((string)o); 		//RaycastHit2D
        // An enum argument, so GetValue<T> must not constrain T in a way that rules out enums.
        arg0.GetValue<UnityEngine.Space>((string)o); 		//Space
        arg0.GetValue<UnityEngine.LayerMask>((string)o); 		//LayerMask
    }

        void CustomSpoof()
        {
            

        }


    /// Class for checking events on AOT
    class CheckEvent_Boolean : CheckEvent<bool> {} //Boolean
    /// <summary>
    /// Unlike the later blocks, the base name CheckEvent&lt;T&gt; is not qualified. It is looked up
    /// in ParadoxNotion.Internal, then ParadoxNotion, then the global namespace, plus the imported
    /// System namespace. It therefore cannot bind to
    /// NodeCanvas.Tasks.Conditions.CheckEvent&lt;T&gt;, which the block further down names
    /// explicitly. Moving this file to another namespace or changing its using directives can
    /// change which type binds here, or stop it from compiling.
    /// </summary>
    class CheckEvent_Single : CheckEvent<float> {} //Single
    class CheckEvent_Int32 : CheckEvent<int> {} //Int32
    class CheckEvent_Vector2 : CheckEvent<UnityEngine.Vector2> {} //Vector2
    class CheckEvent_Vector3 : CheckEvent<UnityEngine.Vector3> {} //Vector3
    class CheckEvent_Vector4 : CheckEvent<UnityEngine.Vector4> {} //Vector4
    class CheckEvent_Quaternion : CheckEvent<UnityEngine.Quaternion> {} //Quaternion
    class CheckEvent_Keyframe : CheckEvent<UnityEngine.Keyframe> {} //Keyframe
    class CheckEvent_Bounds : CheckEvent<UnityEngine.Bounds> {} //Bounds
    class CheckEvent_Color : CheckEvent<UnityEngine.Color> {} //Color
    class CheckEvent_Rect : CheckEvent<UnityEngine.Rect> {} //Rect
    class CheckEvent_ContactPoint : CheckEvent<UnityEngine.ContactPoint> {} //ContactPoint
    class CheckEvent_ContactPoint2D : CheckEvent<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// The nested classes all compile only if the base's type parameter accepts a class. Here that
    /// class is Collision, the reference type in the list.
    /// </summary>
    class CheckEvent_Collision : CheckEvent<UnityEngine.Collision> {} //Collision
    class CheckEvent_Collision2D : CheckEvent<UnityEngine.Collision2D> {} //Collision2D
    class CheckEvent_RaycastHit : CheckEvent<UnityEngine.RaycastHit> {} //RaycastHit
    class CheckEvent_RaycastHit2D : CheckEvent<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class CheckEvent_Space : CheckEvent<UnityEngine.Space> {} //Space
    class CheckEvent_LayerMask : CheckEvent<UnityEngine.LayerMask> {} //LayerMask

    /// Class for sending events to characters on AOT
    class SendEventToCharacters_Boolean : SendEventToCharacters<bool> {} //Boolean
    /// <summary>
    /// Also unqualified, so SendEventToCharacters&lt;T&gt; is found through the enclosing
    /// namespaces and the using directive rather than through a NodeCanvas namespace. The bare
    /// class name of each entry, for example SendEventToCharacters_Single, carries no namespace
    /// prefix because its base has none either.
    /// </summary>
    class SendEventToCharacters_Single : SendEventToCharacters<float> {} //Single
    class SendEventToCharacters_Int32 : SendEventToCharacters<int> {} //Int32
    class SendEventToCharacters_Vector2 : SendEventToCharacters<UnityEngine.Vector2> {} //Vector2
    class SendEventToCharacters_Vector3 : SendEventToCharacters<UnityEngine.Vector3> {} //Vector3
    class SendEventToCharacters_Vector4 : SendEventToCharacters<UnityEngine.Vector4> {} //Vector4
    class SendEventToCharacters_Quaternion : SendEventToCharacters<UnityEngine.Quaternion> {} //Quaternion
    class SendEventToCharacters_Keyframe : SendEventToCharacters<UnityEngine.Keyframe> {} //Keyframe
    class SendEventToCharacters_Bounds : SendEventToCharacters<UnityEngine.Bounds> {} //Bounds
    class SendEventToCharacters_Color : SendEventToCharacters<UnityEngine.Color> {} //Color
    class SendEventToCharacters_Rect : SendEventToCharacters<UnityEngine.Rect> {} //Rect
    class SendEventToCharacters_ContactPoint : SendEventToCharacters<UnityEngine.ContactPoint> {} //ContactPoint
    class SendEventToCharacters_ContactPoint2D : SendEventToCharacters<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision2D is the second reference-type argument. Like Collision, it is instantiated
    /// separately from the structs around it.
    /// </summary>
    class SendEventToCharacters_Collision : SendEventToCharacters<UnityEngine.Collision> {} //Collision
    class SendEventToCharacters_Collision2D : SendEventToCharacters<UnityEngine.Collision2D> {} //Collision2D
    class SendEventToCharacters_RaycastHit : SendEventToCharacters<UnityEngine.RaycastHit> {} //RaycastHit
    class SendEventToCharacters_RaycastHit2D : SendEventToCharacters<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class SendEventToCharacters_Space : SendEventToCharacters<UnityEngine.Space> {} //Space
    class SendEventToCharacters_LayerMask : SendEventToCharacters<UnityEngine.LayerMask> {} //LayerMask

    /// Class for variable BBParameters on AOT
    class NodeCanvas_Framework_BBParameter_Boolean : NodeCanvas.Framework.BBParameter<bool> {} //Boolean
    /// <summary>
    /// Each empty class gets an implicit parameterless constructor that calls the base's
    /// parameterless constructor. BBParameter&lt;T&gt; therefore has to keep an accessible
    /// constructor with no parameters, or every line in this block stops compiling. The same holds
    /// for every base named in this class.
    /// </summary>
    class NodeCanvas_Framework_BBParameter_Single : NodeCanvas.Framework.BBParameter<float> {} //Single
    class NodeCanvas_Framework_BBParameter_Int32 : NodeCanvas.Framework.BBParameter<int> {} //Int32
    class NodeCanvas_Framework_BBParameter_Vector2 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Framework_BBParameter_Vector3 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Framework_BBParameter_Vector4 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Framework_BBParameter_Quaternion : NodeCanvas.Framework.BBParameter<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Framework_BBParameter_Keyframe : NodeCanvas.Framework.BBParameter<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Framework_BBParameter_Bounds : NodeCanvas.Framework.BBParameter<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Framework_BBParameter_Color : NodeCanvas.Framework.BBParameter<UnityEngine.Color> {} //Color
    class NodeCanvas_Framework_BBParameter_Rect : NodeCanvas.Framework.BBParameter<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Framework_BBParameter_ContactPoint : NodeCanvas.Framework.BBParameter<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Framework_BBParameter_ContactPoint2D : NodeCanvas.Framework.BBParameter<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// The base is fully qualified, so this line does not depend on any using directive. It keeps
    /// compiling if the file's imports change, as long as the NodeCanvas.Framework namespace still
    /// holds this type.
    /// </summary>
    class NodeCanvas_Framework_BBParameter_Collision : NodeCanvas.Framework.BBParameter<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Framework_BBParameter_Collision2D : NodeCanvas.Framework.BBParameter<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Framework_BBParameter_RaycastHit : NodeCanvas.Framework.BBParameter<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Framework_BBParameter_RaycastHit2D : NodeCanvas.Framework.BBParameter<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Framework_BBParameter_Space : NodeCanvas.Framework.BBParameter<UnityEngine.Space> {} //Space
    class NodeCanvas_Framework_BBParameter_LayerMask : NodeCanvas.Framework.BBParameter<UnityEngine.LayerMask> {} //LayerMask

    /// Class for variables on AOT
    class NodeCanvas_Framework_Variable_Boolean : NodeCanvas.Framework.Variable<bool> {} //Boolean
    /// <summary>
    /// These classes are not abstract and declare nothing. If Variable&lt;T&gt; gained an abstract
    /// member, each of these nineteen lines would fail to compile for not implementing it. The same
    /// rule binds every base in this file: it must not be sealed or static, and it must not leave
    /// abstract members unimplemented.
    /// </summary>
    class NodeCanvas_Framework_Variable_Single : NodeCanvas.Framework.Variable<float> {} //Single
    class NodeCanvas_Framework_Variable_Int32 : NodeCanvas.Framework.Variable<int> {} //Int32
    class NodeCanvas_Framework_Variable_Vector2 : NodeCanvas.Framework.Variable<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Framework_Variable_Vector3 : NodeCanvas.Framework.Variable<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Framework_Variable_Vector4 : NodeCanvas.Framework.Variable<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Framework_Variable_Quaternion : NodeCanvas.Framework.Variable<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Framework_Variable_Keyframe : NodeCanvas.Framework.Variable<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Framework_Variable_Bounds : NodeCanvas.Framework.Variable<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Framework_Variable_Color : NodeCanvas.Framework.Variable<UnityEngine.Color> {} //Color
    class NodeCanvas_Framework_Variable_Rect : NodeCanvas.Framework.Variable<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Framework_Variable_ContactPoint : NodeCanvas.Framework.Variable<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Framework_Variable_ContactPoint2D : NodeCanvas.Framework.Variable<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// For the Collision entry, any base member that assumes a value type, such as a default that
    /// is never null, still has to compile for a class argument. The declaration alone proves only
    /// that the base's constraints admit classes.
    /// </summary>
    class NodeCanvas_Framework_Variable_Collision : NodeCanvas.Framework.Variable<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Framework_Variable_Collision2D : NodeCanvas.Framework.Variable<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Framework_Variable_RaycastHit : NodeCanvas.Framework.Variable<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Framework_Variable_RaycastHit2D : NodeCanvas.Framework.Variable<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Framework_Variable_Space : NodeCanvas.Framework.Variable<UnityEngine.Space> {} //Space
    class NodeCanvas_Framework_Variable_LayerMask : NodeCanvas.Framework.Variable<UnityEngine.LayerMask> {} //LayerMask

    /// Class for ReflectedAction<T> on AOT
    class NodeCanvas_Framework_Internal_ReflectedAction_Boolean : NodeCanvas.Framework.Internal.ReflectedAction<bool> {} //Boolean
    /// <summary>
    /// The nested names flatten the base's full namespace path with underscores and append the
    /// runtime type name, for example NodeCanvas_Framework_Internal_ReflectedAction_Boolean. This
    /// keeps every name unique inside AOTDummy, where a duplicate nested name would be a compile
    /// error.
    /// </summary>
    class NodeCanvas_Framework_Internal_ReflectedAction_Single : NodeCanvas.Framework.Internal.ReflectedAction<float> {} //Single
    class NodeCanvas_Framework_Internal_ReflectedAction_Int32 : NodeCanvas.Framework.Internal.ReflectedAction<int> {} //Int32
    class NodeCanvas_Framework_Internal_ReflectedAction_Vector2 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Framework_Internal_ReflectedAction_Vector3 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Framework_Internal_ReflectedAction_Vector4 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Framework_Internal_ReflectedAction_Quaternion : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Framework_Internal_ReflectedAction_Keyframe : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Framework_Internal_ReflectedAction_Bounds : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Framework_Internal_ReflectedAction_Color : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Color> {} //Color
    class NodeCanvas_Framework_Internal_ReflectedAction_Rect : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Framework_Internal_ReflectedAction_ContactPoint : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Framework_Internal_ReflectedAction_ContactPoint2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A reference-type argument again. A class argument does not stand in for the struct entries,
    /// so both kinds are listed.
    /// </summary>
    class NodeCanvas_Framework_Internal_ReflectedAction_Collision : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Framework_Internal_ReflectedAction_Collision2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Framework_Internal_ReflectedAction_RaycastHit : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Framework_Internal_ReflectedAction_RaycastHit2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Framework_Internal_ReflectedAction_Space : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Space> {} //Space
    class NodeCanvas_Framework_Internal_ReflectedAction_LayerMask : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.LayerMask> {} //LayerMask

    /// Class for ReflectedFunction<T> on AOT
    class NodeCanvas_Framework_Internal_ReflectedFunction_Boolean : NodeCanvas.Framework.Internal.ReflectedFunction<bool> {} //Boolean
    /// <summary>
    /// Deriving from ReflectedFunction&lt;T&gt; only works while the base is not sealed. Sealing
    /// any base named in this class breaks its whole block of nineteen declarations at once.
    /// </summary>
    class NodeCanvas_Framework_Internal_ReflectedFunction_Single : NodeCanvas.Framework.Internal.ReflectedFunction<float> {} //Single
    class NodeCanvas_Framework_Internal_ReflectedFunction_Int32 : NodeCanvas.Framework.Internal.ReflectedFunction<int> {} //Int32
    class NodeCanvas_Framework_Internal_ReflectedFunction_Vector2 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Framework_Internal_ReflectedFunction_Vector3 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Framework_Internal_ReflectedFunction_Vector4 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Framework_Internal_ReflectedFunction_Quaternion : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Framework_Internal_ReflectedFunction_Keyframe : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Framework_Internal_ReflectedFunction_Bounds : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Framework_Internal_ReflectedFunction_Color : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Color> {} //Color
    class NodeCanvas_Framework_Internal_ReflectedFunction_Rect : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Framework_Internal_ReflectedFunction_ContactPoint : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Framework_Internal_ReflectedFunction_ContactPoint2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// The second reference-type argument. With Collision above, these are the only two of the
    /// nineteen arguments that can hold null.
    /// </summary>
    class NodeCanvas_Framework_Internal_ReflectedFunction_Collision : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Framework_Internal_ReflectedFunction_Collision2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Framework_Internal_ReflectedFunction_RaycastHit : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Framework_Internal_ReflectedFunction_RaycastHit2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Framework_Internal_ReflectedFunction_Space : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Space> {} //Space
    class NodeCanvas_Framework_Internal_ReflectedFunction_LayerMask : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.LayerMask> {} //LayerMask

    /// Class for AddElementToList<T> action on AOT
    class NodeCanvas_Tasks_Actions_AddElementToList_Boolean : NodeCanvas.Tasks.Actions.AddElementToList<bool> {} //Boolean
    /// <summary>
    /// Every block runs in the same order: Boolean, Single, Int32, Vector2 to 4, Quaternion,
    /// Keyframe, Bounds, Color, Rect, ContactPoint, ContactPoint2D, Collision, Collision2D,
    /// RaycastHit, RaycastHit2D, Space, LayerMask. Keeping that order makes a missing or extra line
    /// easy to see when the blocks are compared.
    /// </summary>
    class NodeCanvas_Tasks_Actions_AddElementToList_Single : NodeCanvas.Tasks.Actions.AddElementToList<float> {} //Single
    class NodeCanvas_Tasks_Actions_AddElementToList_Int32 : NodeCanvas.Tasks.Actions.AddElementToList<int> {} //Int32
    class NodeCanvas_Tasks_Actions_AddElementToList_Vector2 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_AddElementToList_Vector3 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_AddElementToList_Vector4 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_AddElementToList_Quaternion : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_AddElementToList_Keyframe : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_AddElementToList_Bounds : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_AddElementToList_Color : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_AddElementToList_Rect : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_AddElementToList_ContactPoint : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_AddElementToList_ContactPoint2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A class argument, so AddElementToList&lt;T&gt; must not be constrained to structs. An
    /// unmanaged or struct constraint on T would break this line and the Collision2D line below it.
    /// </summary>
    class NodeCanvas_Tasks_Actions_AddElementToList_Collision : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_AddElementToList_Collision2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_AddElementToList_RaycastHit : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_AddElementToList_RaycastHit2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_AddElementToList_Space : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_AddElementToList_LayerMask : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.LayerMask> {} //LayerMask

    /// Class for GetIndexOfElement<T> action on AOT
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Boolean : NodeCanvas.Tasks.Actions.GetIndexOfElement<bool> {} //Boolean
    /// <summary>
    /// The derived classes add nothing and override nothing, so each is equivalent to its closed
    /// base apart from its name. Only the base-type clause does any work.
    /// </summary>
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Single : NodeCanvas.Tasks.Actions.GetIndexOfElement<float> {} //Single
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Int32 : NodeCanvas.Tasks.Actions.GetIndexOfElement<int> {} //Int32
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Vector2 : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Vector3 : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Vector4 : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Quaternion : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Keyframe : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Bounds : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Color : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Rect : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_ContactPoint : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_ContactPoint2D : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A reference type in a block otherwise of value types. The compiled form for a class argument
    /// can differ from those for the struct arguments, so this entry is not redundant.
    /// </summary>
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Collision : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Collision2D : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_RaycastHit : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_RaycastHit2D : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_Space : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_GetIndexOfElement_LayerMask : NodeCanvas.Tasks.Actions.GetIndexOfElement<UnityEngine.LayerMask> {} //LayerMask

    /// Class for InsertElementToList<T> action on AOT
    class NodeCanvas_Tasks_Actions_InsertElementToList_Boolean : NodeCanvas.Tasks.Actions.InsertElementToList<bool> {} //Boolean
    /// <summary>
    /// Counting the blocks: there are 24 of them, with nineteen classes each, which gives 456
    /// nested classes. With 19 calls in each of the two methods, that adds 38 call sites. Adding
    /// one type to the list means 24 new class lines and 2 new calls.
    /// </summary>
    class NodeCanvas_Tasks_Actions_InsertElementToList_Single : NodeCanvas.Tasks.Actions.InsertElementToList<float> {} //Single
    class NodeCanvas_Tasks_Actions_InsertElementToList_Int32 : NodeCanvas.Tasks.Actions.InsertElementToList<int> {} //Int32
    class NodeCanvas_Tasks_Actions_InsertElementToList_Vector2 : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_InsertElementToList_Vector3 : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_InsertElementToList_Vector4 : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_InsertElementToList_Quaternion : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_InsertElementToList_Keyframe : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_InsertElementToList_Bounds : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_InsertElementToList_Color : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_InsertElementToList_Rect : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_InsertElementToList_ContactPoint : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_InsertElementToList_ContactPoint2D : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision, as a class, is the one entry kind in this block that a null reference could
    /// satisfy. The structs and the enum never can.
    /// </summary>
    class NodeCanvas_Tasks_Actions_InsertElementToList_Collision : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_InsertElementToList_Collision2D : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_InsertElementToList_RaycastHit : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_InsertElementToList_RaycastHit2D : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_InsertElementToList_Space : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_InsertElementToList_LayerMask : NodeCanvas.Tasks.Actions.InsertElementToList<UnityEngine.LayerMask> {} //LayerMask

    /// Class for PickListElement<T> action on AOT
    class NodeCanvas_Tasks_Actions_PickListElement_Boolean : NodeCanvas.Tasks.Actions.PickListElement<bool> {} //Boolean
    /// <summary>
    /// The suffix comes from the runtime name of the argument, not from its C# keyword. float gives
    /// PickListElement_Single and int gives PickListElement_Int32, so a reader searching by keyword
    /// will not find these lines.
    /// </summary>
    class NodeCanvas_Tasks_Actions_PickListElement_Single : NodeCanvas.Tasks.Actions.PickListElement<float> {} //Single
    class NodeCanvas_Tasks_Actions_PickListElement_Int32 : NodeCanvas.Tasks.Actions.PickListElement<int> {} //Int32
    class NodeCanvas_Tasks_Actions_PickListElement_Vector2 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_PickListElement_Vector3 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_PickListElement_Vector4 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_PickListElement_Quaternion : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_PickListElement_Keyframe : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_PickListElement_Bounds : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_PickListElement_Color : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_PickListElement_Rect : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_PickListElement_ContactPoint : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_PickListElement_ContactPoint2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// The Collision instantiation here follows the same reference-type rule as in every other
    /// block: the base's T must accept classes.
    /// </summary>
    class NodeCanvas_Tasks_Actions_PickListElement_Collision : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_PickListElement_Collision2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_PickListElement_RaycastHit : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_PickListElement_RaycastHit2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_PickListElement_Space : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_PickListElement_LayerMask : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.LayerMask> {} //LayerMask

    /// Class for PickRandomListElement<T> action on AOT
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Boolean : NodeCanvas.Tasks.Actions.PickRandomListElement<bool> {} //Boolean
    /// <summary>
    /// Like the others, the PickRandomListElement&lt;T&gt; instantiations for Space use an enum
    /// argument, so any constraint on T has to admit enums as well as structs and classes.
    /// </summary>
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Single : NodeCanvas.Tasks.Actions.PickRandomListElement<float> {} //Single
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Int32 : NodeCanvas.Tasks.Actions.PickRandomListElement<int> {} //Int32
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector2 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector3 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector4 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Quaternion : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Keyframe : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Bounds : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Color : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Rect : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_PickRandomListElement_ContactPoint : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_PickRandomListElement_ContactPoint2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Collision : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Collision2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_PickRandomListElement_RaycastHit : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_PickRandomListElement_RaycastHit2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    /// <summary>
    /// Space is the only enum in the list. Its line fails if the base's T is ever constrained to a
    /// specific interface that the enum does not implement.
    /// </summary>
    class NodeCanvas_Tasks_Actions_PickRandomListElement_Space : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_PickRandomListElement_LayerMask : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.LayerMask> {} //LayerMask

    /// Class for RemoveElementFromList<T> action on AOT
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Boolean : NodeCanvas.Tasks.Actions.RemoveElementFromList<bool> {} //Boolean
    /// <summary>
    /// Nested types without an access modifier are private. Private nesting does not prevent these
    /// closed bases from being referenced, because the references exist in the code, not in any
    /// call.
    /// </summary>
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Single : NodeCanvas.Tasks.Actions.RemoveElementFromList<float> {} //Single
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Int32 : NodeCanvas.Tasks.Actions.RemoveElementFromList<int> {} //Int32
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector2 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector3 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector4 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Quaternion : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyframe : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Bounds : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Color : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Rect : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_ContactPoint : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_ContactPoint2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// One of the two reference-type arguments in this block. The other entries are value types.
    /// </summary>
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Collision : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Collision2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_RaycastHit : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_RaycastHit2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_Space : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_RemoveElementFromList_LayerMask : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.LayerMask> {} //LayerMask

    /// Class for SendEvent<T> action on AOT
    class NodeCanvas_Tasks_Actions_SendEvent_Boolean : NodeCanvas.Tasks.Actions.SendEvent<bool> {} //Boolean
    /// <summary>
    /// Deriving closes only the class's own type parameter. It does not by itself name
    /// instantiations of any generic methods the base may declare; that is the job of the two
    /// call-only methods at the top of this class, which do it for IBlackboard.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendEvent_Single : NodeCanvas.Tasks.Actions.SendEvent<float> {} //Single
    class NodeCanvas_Tasks_Actions_SendEvent_Int32 : NodeCanvas.Tasks.Actions.SendEvent<int> {} //Int32
    class NodeCanvas_Tasks_Actions_SendEvent_Vector2 : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_SendEvent_Vector3 : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_SendEvent_Vector4 : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_SendEvent_Quaternion : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_SendEvent_Keyframe : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_SendEvent_Bounds : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_SendEvent_Color : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_SendEvent_Rect : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_SendEvent_ContactPoint : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_SendEvent_ContactPoint2D : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A class argument. This line relies on SendEvent&lt;T&gt; placing no struct or unmanaged
    /// constraint on T.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendEvent_Collision : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_SendEvent_Collision2D : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_SendEvent_RaycastHit : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_SendEvent_RaycastHit2D : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_SendEvent_Space : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_SendEvent_LayerMask : NodeCanvas.Tasks.Actions.SendEvent<UnityEngine.LayerMask> {} //LayerMask

    /// Class for SendEventToObjects<T> action on AOT
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Boolean : NodeCanvas.Tasks.Actions.SendEventToObjects<bool> {} //Boolean
    /// <summary>
    /// The base name is fully qualified even though it is long. Because of that, the nested name
    /// must spell out the whole namespace path to avoid clashing with SendEvent_* from the block
    /// above.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Single : NodeCanvas.Tasks.Actions.SendEventToObjects<float> {} //Single
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Int32 : NodeCanvas.Tasks.Actions.SendEventToObjects<int> {} //Int32
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Vector2 : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Vector3 : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Vector4 : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Quaternion : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Keyframe : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Bounds : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Color : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Rect : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_SendEventToObjects_ContactPoint : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_SendEventToObjects_ContactPoint2D : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision again: the closed base SendEventToObjects&lt;Collision&gt; is referenced here as a
    /// class instantiation.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Collision : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Collision2D : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_SendEventToObjects_RaycastHit : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_SendEventToObjects_RaycastHit2D : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_SendEventToObjects_Space : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_SendEventToObjects_LayerMask : NodeCanvas.Tasks.Actions.SendEventToObjects<UnityEngine.LayerMask> {} //LayerMask

    /// Class for SendMessage<T> action on AOT
    class NodeCanvas_Tasks_Actions_SendMessage_Boolean : NodeCanvas.Tasks.Actions.SendMessage<bool> {} //Boolean
    /// <summary>
    /// The nested name NodeCanvas_Tasks_Actions_SendMessage_Boolean cannot collide with any
    /// SendMessage method name. The base is reached only through its fully qualified type name.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendMessage_Single : NodeCanvas.Tasks.Actions.SendMessage<float> {} //Single
    class NodeCanvas_Tasks_Actions_SendMessage_Int32 : NodeCanvas.Tasks.Actions.SendMessage<int> {} //Int32
    class NodeCanvas_Tasks_Actions_SendMessage_Vector2 : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_SendMessage_Vector3 : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_SendMessage_Vector4 : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_SendMessage_Quaternion : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_SendMessage_Keyframe : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_SendMessage_Bounds : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_SendMessage_Color : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_SendMessage_Rect : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_SendMessage_ContactPoint : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_SendMessage_ContactPoint2D : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A reference-type argument. This keeps SendMessage&lt;T&gt; instantiated for a class as well
    /// as for the structs and the enum.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SendMessage_Collision : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_SendMessage_Collision2D : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_SendMessage_RaycastHit : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_SendMessage_RaycastHit2D : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_SendMessage_Space : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_SendMessage_LayerMask : NodeCanvas.Tasks.Actions.SendMessage<UnityEngine.LayerMask> {} //LayerMask

    /// Class for SetListElement<T> action on AOT
    class NodeCanvas_Tasks_Actions_SetListElement_Boolean : NodeCanvas.Tasks.Actions.SetListElement<bool> {} //Boolean
    /// <summary>
    /// Each line is independent. Deleting a single entry removes only that one closed base and
    /// leaves the other eighteen in this block unaffected.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SetListElement_Single : NodeCanvas.Tasks.Actions.SetListElement<float> {} //Single
    class NodeCanvas_Tasks_Actions_SetListElement_Int32 : NodeCanvas.Tasks.Actions.SetListElement<int> {} //Int32
    class NodeCanvas_Tasks_Actions_SetListElement_Vector2 : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_SetListElement_Vector3 : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_SetListElement_Vector4 : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_SetListElement_Quaternion : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_SetListElement_Keyframe : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_SetListElement_Bounds : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_SetListElement_Color : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_SetListElement_Rect : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_SetListElement_ContactPoint : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_SetListElement_ContactPoint2D : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision's line, like every Collision entry, would be the first to break if the base's T
    /// gained a value-type constraint.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SetListElement_Collision : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_SetListElement_Collision2D : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_SetListElement_RaycastHit : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_SetListElement_RaycastHit2D : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_SetListElement_Space : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_SetListElement_LayerMask : NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.LayerMask> {} //LayerMask

    /// Class for SetVariable<T> action on AOT
    class NodeCanvas_Tasks_Actions_SetVariable_Boolean : NodeCanvas.Tasks.Actions.SetVariable<bool> {} //Boolean
    /// <summary>
    /// The class bodies are empty. Adding members here would change only these private subclasses
    /// and would not alter which closed bases are referenced.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SetVariable_Single : NodeCanvas.Tasks.Actions.SetVariable<float> {} //Single
    class NodeCanvas_Tasks_Actions_SetVariable_Int32 : NodeCanvas.Tasks.Actions.SetVariable<int> {} //Int32
    class NodeCanvas_Tasks_Actions_SetVariable_Vector2 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Actions_SetVariable_Vector3 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Actions_SetVariable_Vector4 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Actions_SetVariable_Quaternion : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Actions_SetVariable_Keyframe : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Actions_SetVariable_Bounds : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Actions_SetVariable_Color : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Actions_SetVariable_Rect : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Actions_SetVariable_ContactPoint : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Actions_SetVariable_ContactPoint2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A class argument in a block of value types. The same reference-type requirement on T applies
    /// here as in every block.
    /// </summary>
    class NodeCanvas_Tasks_Actions_SetVariable_Collision : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Actions_SetVariable_Collision2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Actions_SetVariable_RaycastHit : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Actions_SetVariable_RaycastHit2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Actions_SetVariable_Space : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Actions_SetVariable_LayerMask : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckCSharpEvent<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<bool> {} //Boolean
    /// <summary>
    /// From this block on, the bases come from NodeCanvas.Tasks.Conditions rather than
    /// NodeCanvas.Tasks.Actions. The nested names switch their prefix to match, which keeps them
    /// apart from the action blocks.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Single : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Int32 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Color : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Rect : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_ContactPoint : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision used as the argument of a condition type. It has to satisfy
    /// CheckCSharpEvent&lt;T&gt;'s constraints as a class.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Collision : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Collision2D : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_RaycastHit : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Space : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_LayerMask : NodeCanvas.Tasks.Conditions.CheckCSharpEvent<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckEvent<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckEvent<bool> {} //Boolean
    /// <summary>
    /// This block names NodeCanvas.Tasks.Conditions.CheckEvent&lt;T&gt; explicitly. That is a
    /// different type from the unqualified CheckEvent&lt;T&gt; in the first block, whose binding
    /// depends on the enclosing namespaces. Both blocks are needed, and their nested names differ,
    /// for example CheckEvent_Boolean and NodeCanvas_Tasks_Conditions_CheckEvent_Boolean.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckEvent_Single : NodeCanvas.Tasks.Conditions.CheckEvent<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckEvent_Int32 : NodeCanvas.Tasks.Conditions.CheckEvent<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckEvent_Color : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckEvent_Rect : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckEvent_ContactPoint : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckEvent_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A reference-type argument for the qualified CheckEvent&lt;T&gt;. It is separate from the
    /// Collision entry in the unqualified block at the top.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckEvent_Collision : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckEvent_Collision2D : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckEvent_RaycastHit : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckEvent_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckEvent_Space : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckEvent_LayerMask : NodeCanvas.Tasks.Conditions.CheckEvent<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckEventValue<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Boolean : NodeCanvas.Tasks.Conditions.CheckEventValue<bool> {} //Boolean
    /// <summary>
    /// Like the other condition bases, CheckEventValue&lt;T&gt; is closed here for all nineteen
    /// arguments. A type missing from this block but present elsewhere would leave only this base
    /// without that instantiation.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Single : NodeCanvas.Tasks.Conditions.CheckEventValue<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Int32 : NodeCanvas.Tasks.Conditions.CheckEventValue<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector2 : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector3 : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector4 : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Quaternion : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Keyframe : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Bounds : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Color : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Rect : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckEventValue_ContactPoint : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckEventValue_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// A class argument, so CheckEventValue&lt;T&gt; must accept reference types.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Collision : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Collision2D : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckEventValue_RaycastHit : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckEventValue_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckEventValue_Space : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckEventValue_LayerMask : NodeCanvas.Tasks.Conditions.CheckEventValue<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckStaticCSharpEvent<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Boolean : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<bool> {} //Boolean
    /// <summary>
    /// Every base in the file takes exactly one type argument. A base with two type parameters
    /// could not be closed by these single-argument declarations and would need its own pattern.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Single : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Int32 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector2 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector3 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector4 : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Quaternion : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Keyframe : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Bounds : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Color : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Rect : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_ContactPoint : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Collision as a class argument for the static-event condition base.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Collision : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Collision2D : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_RaycastHit : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Space : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_LayerMask : NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckVariable<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckVariable_Boolean : NodeCanvas.Tasks.Conditions.CheckVariable<bool> {} //Boolean
    /// <summary>
    /// Like the blocks before it, this one lists all nineteen types, and its lines have to be kept
    /// in step with every other block whenever the type list changes.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckVariable_Single : NodeCanvas.Tasks.Conditions.CheckVariable<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckVariable_Int32 : NodeCanvas.Tasks.Conditions.CheckVariable<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckVariable_Vector2 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckVariable_Vector3 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckVariable_Vector4 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckVariable_Quaternion : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckVariable_Keyframe : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckVariable_Bounds : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckVariable_Color : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckVariable_Rect : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckVariable_ContactPoint : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckVariable_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Reference-type argument. The remaining eighteen in this block are structs or the Space enum.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckVariable_Collision : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckVariable_Collision2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckVariable_RaycastHit : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckVariable_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckVariable_Space : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckVariable_LayerMask : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.LayerMask> {} //LayerMask

    /// Class for CheckVariableForNull<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Boolean : NodeCanvas.Tasks.Conditions.CheckVariableForNull<bool> {} //Boolean
    /// <summary>
    /// Of the nineteen arguments, only Collision and Collision2D are classes that can hold null.
    /// The structs and the enum always hold a value, so for most lines here T is a type with no
    /// null state of its own.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Single : NodeCanvas.Tasks.Conditions.CheckVariableForNull<float> {} //Single
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Int32 : NodeCanvas.Tasks.Conditions.CheckVariableForNull<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Vector2 : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Vector3 : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Vector4 : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Quaternion : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Keyframe : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Bounds : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Color : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Rect : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_ContactPoint : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// One of the two arguments in this block whose values can actually be null.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Collision : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Collision2D : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_RaycastHit : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_Space : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.Space> {} //Space
    class NodeCanvas_Tasks_Conditions_CheckVariableForNull_LayerMask : NodeCanvas.Tasks.Conditions.CheckVariableForNull<UnityEngine.LayerMask> {} //LayerMask

    /// Class for ListContainsElement<T> condition on AOT
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Boolean : NodeCanvas.Tasks.Conditions.ListContainsElement<bool> {} //Boolean
    /// <summary>
    /// This is the last block. A new generic base that needs the same closed forms would go after
    /// it in the same pattern: nineteen lines, the same order, and a name flattened from the full
    /// namespace path plus the runtime type name.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Single : NodeCanvas.Tasks.Conditions.ListContainsElement<float> {} //Single
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Int32 : NodeCanvas.Tasks.Conditions.ListContainsElement<int> {} //Int32
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector2 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> {} //Vector2
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector3 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector3> {} //Vector3
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector4 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector4> {} //Vector4
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Quaternion : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Quaternion> {} //Quaternion
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Keyframe : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Keyframe> {} //Keyframe
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Bounds : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Bounds> {} //Bounds
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Color : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Color> {} //Color
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Rect : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Rect> {} //Rect
    class NodeCanvas_Tasks_Conditions_ListContainsElement_ContactPoint : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint> {} //ContactPoint
    class NodeCanvas_Tasks_Conditions_ListContainsElement_ContactPoint2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint2D> {} //ContactPoint2D
    /// <summary>
    /// Reference-type argument for ListContainsElement&lt;T&gt;. As everywhere, it requires T to
    /// admit classes.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Collision : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision> {} //Collision
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Collision2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision2D> {} //Collision2D
    class NodeCanvas_Tasks_Conditions_ListContainsElement_RaycastHit : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit> {} //RaycastHit
    class NodeCanvas_Tasks_Conditions_ListContainsElement_RaycastHit2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit2D> {} //RaycastHit2D
    class NodeCanvas_Tasks_Conditions_ListContainsElement_Space : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Space> {} //Space
    /// <summary>
    /// The last declaration closes the final block. The braces that follow end AOTDummy and the
    /// ParadoxNotion.Internal namespace.
    /// </summary>
    class NodeCanvas_Tasks_Conditions_ListContainsElement_LayerMask : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.LayerMask> {} //LayerMask
}
}
