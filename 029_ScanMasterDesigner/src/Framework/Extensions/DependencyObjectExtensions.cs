using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Visual 개체에 대한 확장 메소드를 제공합니다.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// DependencyObject가 보유한 속성 값을 갱신합니다.
        /// </summary>
        /// <param name="obj">갱신할 개체</param>
        public static void UpdateBindingSources(this DependencyObject obj)
        {
            // The child count is read first, and children are visited only after this element's
            // own bindings are pushed. Sources are therefore updated parent first, depth first.
            var count = VisualTreeHelper.GetChildrenCount(obj);

            // Only properties that are both set locally and data-bound are yielded. Bindings that
            // come from styles or templates are not local values and are skipped.
            foreach (var propertyObject in EnumerateDependencyProperties(obj))
            {
                if (propertyObject is DependencyProperty property)
                {
                    var binding = BindingOperations.GetBindingExpression(obj, property);
                    // GetBindingExpression returns only a single BindingExpression, so a
                    // MultiBinding or PriorityBinding gives null and is passed over.
                    binding?.UpdateSource();
                }
            }

            for (var index = 0; index < count; ++index)
            {
                UpdateBindingSources(VisualTreeHelper.GetChild(obj, index));
            }
        }

        /// <summary>
        /// 지정된 요소에 있는 dependency 속성을 열거하는 열거자를 돌려줍니다.
        /// </summary>
        /// <param name="element"> 속성을 조회한 요소</param>
        /// <returns></returns>
        public static IEnumerable EnumerateDependencyProperties(this DependencyObject element)
        {
            // The local-value enumerator covers only values set directly on this element, not
            // defaults or inherited values.
            var localValueTypes = element.GetLocalValueEnumerator();

            while (localValueTypes.MoveNext())
            {
                var entry = localValueTypes.Current;

                if (BindingOperations.IsDataBound(element, entry.Property))
                {
                    yield return entry.Property;
                }
            }

            yield break;
        }

        /// <summary>
        /// 부모 상위로 이동하여 첫번째 부모를 반환합니다.
        /// </summary>
        /// <typeparam name="T">검색 대상 개체형식</typeparam>
        /// <param name="element">검색을 시작할 대상 개체</param>
        /// <returns></returns>
        public static T FindVisualParent<T>(this Visual element) where T : Visual
        {
            // The search starts at the parent, so the element itself never matches even when it is
            // a T.
            element = VisualTreeHelper.GetParent(element) as Visual;

            while (element != null)
            {
                if (element is T match)
                {
                    return match;
                }

                // A parent that is not a Visual, such as a Visual3D, becomes null here and ends
                // the walk.
                element = VisualTreeHelper.GetParent(element) as Visual;
            }

            return null;
        }

        /// <summary>
        /// 자손을 검색하여 첫번째 항목을 반환합니다.
        /// </summary>
        /// <typeparam name="T">검색 대상 개체형식</typeparam>
        /// <param name="element">검색을 시작할 대상 개체</param>
        /// <param name="name">검색 할 개체의 이름</param>
        /// <returns></returns>
        public static T FindVisualChild<T>(this DependencyObject element, string name) where T : FrameworkElement
        {
            // Direct children are checked by name before any grandchild. A shallow match therefore
            // wins over a deeper element with the same name.
            var childCount = VisualTreeHelper.GetChildrenCount(element);

            for (var position = 0; position < childCount; position++)
            {
                var child = VisualTreeHelper.GetChild(element, position) as FrameworkElement;

                if (child != null && child.Name == name)
                {
                    // A name match of a different type returns null here instead of searching
                    // further.
                    return child as T;
                }
            }

            for (int position = 0; position < childCount; position++)
            {
                var child = FindVisualChild<T>(VisualTreeHelper.GetChild(element, position), name);

                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// 자식 개체 중에 검색하고자 하는 개체와 일치하는지 파악하여 반환
        /// </summary>
        /// <param name="dependencyObject">검색을 시작할 대상 개체</param>
        /// <typeparam name="T">검색 대상 개체형식</typeparam>
        /// <returns>자식 개체</returns>
        public static T FindVisualChild<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            // The search is depth-first, pre-order: each child is tested before its own
            // descendants, and the first T found wins.
            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(dependencyObject); index++)
            {
                DependencyObject item = VisualTreeHelper.GetChild(dependencyObject, index);

                if (item != null && item is T)
                {
                    return (T)item;
                }

                T childIterator = FindVisualChild<T>(item);

                if (childIterator != null)
                {
                    return childIterator;
                }
            }

            return null;
        }

        /// <summary>
        /// 캡쳐되어 있는 작업 중인 개체이거나 하위에 있으면 true, 그렇지 않으면 false.
        /// </summary>
        public static bool IsCaptureInSubtree(this DependencyObject element)
        {
            // Root of search is the element that has capture or null if no element has capture
            if (element == Mouse.Captured)
            {
                return true;
            }

            // Otherwise the result is true when the captured element lies below element, found by
            // walking up from the captured element.
            return IsInSubtree(element, Mouse.Captured as DependencyObject);
        }

        /// <summary>
        /// 개체가 하위에 있음을 검증합니다.
        /// </summary>
        /// <param name="element">대상 요소</param>
        /// <param name="subtreeRoot">하부트리 루트</param>
        /// <returns></returns>
        internal static bool IsInSubtree(DependencyObject element, DependencyObject subtreeRoot)
        {
            // When nothing holds mouse capture, Mouse.Captured is null and this returns false.
            if (element == null || subtreeRoot == null)
            {
                return false;
            }

            // The walk starts at subtreeRoot's parent, so subtreeRoot itself never matches. The
            // caller handles the equality case.
            return FindAncestor(subtreeRoot, matchElement => matchElement == element) != null;
        }

        /// <summary>
        /// 술어를 적용하여 선행 요소를 반환합니다.
        /// </summary>
        /// <param name="element">검색을 시작할 대상 개체</param>
        /// <param name="predicate">검색 조건</param>
        /// <returns></returns>
        public static DependencyObject FindAncestor(this DependencyObject element, Predicate<DependencyObject> predicate)
        {
            while (element != null)
            {
                // The starting element is skipped, so the predicate sees only ancestors. The loop
                // ends when the root's parent comes back null.
                element = element.GetParent();

                if (element != null && predicate(element))
                {
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Visual 트리에서 부모요소가 존재하는지 검색하여, 있으면 해당 요소를 반환
        /// </summary>
        /// <param name="element">검색을 시작할 대상 개체</param>
        /// <returns>부모 요소</returns>
        public static DependencyObject GetParent(this DependencyObject element)
        {
            DependencyObject parent = null;

            // VisualTreeHelper.GetParent accepts only Visual or Visual3D, so a ContentElement goes
            // straight to the logical tree.
            if (!(element is ContentElement))
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            // Falls back to the logical parent when there is no visual parent, for example for an
            // element not yet placed in a visual tree.
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
