/*
 * Keeps one IFC control per open document and shows the active document's control in a single
 * hosted palette. Initialize creates the palette, sets docking and style, and subscribes to
 * service events. Document activation and showing the set both run SwitchIFCControl, which creates
 * a control for a new document and puts it into the palette when the active document differs from
 * the recorded one. Selection, geometry and property events go only to the current control.
 * Geometry edits and activation set visibility from the control's IsImportIFC result, and document
 * destruction removes that document's control and its data.
 */
namespace EvnoTec.ZaldeLix.IFC
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using EvnoTec.ZaldeLix.ApplicationServices;
    using EvnoTec.ZaldeLix.Windows;
    using EvnoTec.ZaldeLix.Internal.IFC;
    using EvnoTec.ZaldeLix.ApplicationServices.Core;
    using EvnoTec.ZaldeLix.Runtime;
    using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

    public class IFCPaletteSet : EvnoTec.ZaldeLix.Windows.PaletteSet
        {
            /// <summary>
            /// Single palette created in Initialize. While it is null, SwitchIFCControl and
            /// RemoveIFCControl do nothing.
            /// </summary>
            private IFCPalette mIFCPalette = null;
            //记录打开的IFCControl
            private Dictionary<Document, IFCControl> mDocIFCCtrlPairs = null;

            /// <summary>
            /// Document whose control is currently in the palette. CurIFCControl and Update look up
            /// the control through this key.
            /// </summary>
            private Document mCurIFCCtrlDoc = null;
            internal static Document CurDoc
            {
                get
                {
                    return Application.DocumentManager?.MdiActiveDocument;
                }
            }
            internal static int? DocCount
            {
                get
                {
                    return Application.DocumentManager?.Count;
                }
            }
            /// <summary>
            /// Set when the current document is destroyed while it is the only one counted. The
            /// next activation clears it.
            /// </summary>
            internal static bool ZeroDocState
            {
                get; set;
            } = false;

            public IFCControl CurIFCControl
            {
                get
                {
                    // The null test goes through DisposableWrapper's operators, so a disposed
                    // document also yields no control.
                    if (null != mCurIFCCtrlDoc)
                    {
                        if (mDocIFCCtrlPairs != null && mDocIFCCtrlPairs.ContainsKey(mCurIFCCtrlDoc))
                        {
                            //检查mCurIFCCtrlDoc是匹配的，IFCControl
                            return mDocIFCCtrlPairs[mCurIFCCtrlDoc];
                        }
                    }
                    return null;
                }
            }

            public override bool KeepFocus
            {
                // Returns true when the base does. Otherwise it returns true only while focus is
                // inside the current control's window source and the focused element is a text
                // box.
                get
                {
                    if (base.KeepFocus)
                    {
                        return true;
                    }

                    //解决IFC面板dock时，当IFC面板获取焦点后，获取不到文本框的bug
                    IKeyboardInputSink source = CurIFCControl == null ? null : (HwndSource)PresentationSource.FromVisual(CurIFCControl);
                    // HasFocusWithin tests whether focus lies anywhere in the window source
                    // holding the control. The type check then narrows that to text input.
                    if (source != null && source.HasFocusWithin())
                    {
                        if (Keyboard.FocusedElement is TextBoxBase)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Passes the palette set command name and a GUID parsed from Util's string; the Guid
            /// constructor throws if that string is malformed.
            /// </summary>
            internal IFCPaletteSet(string name)
            : base(name, Util.IFCPaletteSetCMD, new System.Guid(Util.IFCPaletteSetGUID))
            {
            // Keyed by document. Each document gets at most one control, because creation is
            // guarded by ContainsKey in SwitchIFCControl.
            mDocIFCCtrlPairs = new Dictionary<Document, IFCControl>();
        }

            internal void Initialize()
            {
                this.DockEnabled = DockSides.Left | DockSides.Right | DockSides.Top | DockSides.Bottom;
                MinimumSize = new System.Drawing.Size(150, 150);

                // load field selector panel
                //
                this.mIFCPalette = new IFCPalette();

                this.AddVisual("IFCPalette", mIFCPalette, false);
                Style = PaletteSetStyles.ShowCloseButton
                | PaletteSetStyles.ShowPropertiesMenu
                | PaletteSetStyles.ShowAutoHideButton
                | PaletteSetStyles.Snappable
                | PaletteSetStyles.SingleRowDock
                | PaletteSetStyles.SingleColDock;

                Dock = DockSides.Left;
                StateChanged += IFCPaletteSetStateChanged;

                SizeChanged += IFCPaletteSetSizeChanged;

                // Enables the IFC services and registers a condition whose window query returns
                // this set's handle through IFCPaletteSetServices.
                IFCServices.IsEnabled = true;
                IFCServices.mCondition = new IFCCondition();
                // Handlers are attached only here, so Initialize runs once after construction, as
                // CreateIFCPaletteSet does. A second call would subscribe each handler twice.
                IFCServices.DocumentActivatedEvent += IFCServicesDocumentActivated;
                IFCServices.DocumentToBeDestroyedEvent += IFCServicesDocumentToBeDestroyed;
                IFCServices.SelectionChangedEvent += IFCServicesSelectionChanged;
                IFCServices.GeomsModifiedEvent += IFCServicesGeomsModified;
                IFCServices.PropertyChangedEvent += IFCServicesPropertyChangedEvent;
            }

            private void IFCServicesSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                // With no current control the selection change is dropped. A null argument passes
                // null items on.
                CurIFCControl?.SelectionChanged(e?.NewItems);
            }

            private void IFCServicesGeomsModified(object sender, ModificationRecordCollectionEventArgs e)
            {
                // After the records are forwarded, visibility is recomputed: the set hides when
                // there is no current control or its IsImportIFC returns false.
                CurIFCControl?.GeomsModified(e?.Records);
                //处理对象编辑
                Visible = (CurIFCControl != null && CurIFCControl.IsImportIFC());
            }

            private void IFCServicesPropertyChangedEvent(object sender, System.EventArgs e)
            {
                CurIFCControl?.PropertyChanged();
            }

            internal void Update()
            {
                // Fills a control the first time its document is shown. An empty TopLevelItems
                // triggers InitIFCControl, and later calls leave existing items alone.
                if (mDocIFCCtrlPairs.ContainsKey(mCurIFCCtrlDoc))
                {
                    var ifcControl = mDocIFCCtrlPairs[mCurIFCCtrlDoc];
                    //当前文档第一次切换到IFC面板时，TopLevelItems.Count为0, 添加默认数据, 如果为0，更新树结构
                    if (ifcControl.TopLevelItems.Count <= 0)
                    {
                        ifcControl.InitIFCControl(mCurIFCCtrlDoc);
                    }
                }
            }

            private void IFCServicesDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
            {
                // Returns early when either document is null. Only the document whose control is
                // in the palette is handled; destroying other documents leaves their entries in
                // the dictionary.
                if (e.Document == null || mCurIFCCtrlDoc == null)
                {
                    return;
                }

                //可能是对应documet的ifc control
                if (e.Document == mCurIFCCtrlDoc)
                {
                    //移除document对应的structure和ifc control

                    RemoveIFCControl(e.Document);

                    //关闭一个无数据的文档新建一个无数据的文档,绘图区域变为多文档的主页
                    if (1 == DocCount)
                    {
                        // DocCount is read before the document goes away, so a count of 1 means
                        // the last document is closing. The set is hidden and the flag stays set
                        // until the next activation.
                        ZeroDocState = true;
                        Visible = false;
                    }
                }
            }

            private void IFCServicesDocumentActivated(object sender, DocumentCollectionEventArgs e)
            {
                // The flag is only reset here; activation then goes on as usual.
                if (ZeroDocState)
                {
                    //关闭一个无数据的文档，出现的那个无数据的文档是被激活的
                    ZeroDocState = false;
                }
                //有数据文档发生切换
                //具体情况有关闭文档|新建文档|切换文档
                SwitchIFCControl();

                // Visibility follows the activated document's control. When that document has no
                // entry, the current visibility is kept.
                if (mDocIFCCtrlPairs.ContainsKey(e.Document))
                {
                    Visible = mDocIFCCtrlPairs[e.Document].IsImportIFC();
                }
            }

            private void IFCPaletteSetSizeChanged(object sender, PaletteSetSizeEventArgs e)
            {
                AdjustIFCControlSize();
            }

            private void AdjustIFCControlSize()
            {
                // Sizes the hosted palette to PaletteSize only while a current control exists. The
                // palette's own size handler then sizes the child to its container.
                if (CurIFCControl != null)
                {
                    mIFCPalette.Height = this.PaletteSize.Height;
                    mIFCPalette.Width = this.PaletteSize.Width;
                }
            }

            private void IFCPaletteSetStateChanged(object sender, PaletteSetStateEventArgs e)
            {
                switch (e.NewState)
                {
                    // Showing the set picks up the active document's control. Hiding does nothing.
                    case StateEventIndex.Show:
                        {
                            SwitchIFCControl();
                        }
                        break;
                    case StateEventIndex.Hide:
                    default:
                        break;
                }
            }

            internal void SwitchIFCControl()
            {
                // Works from the active document, not from an event argument. With no document
                // manager or no active document, nothing changes.
                var document = Application.DocumentManager?.MdiActiveDocument;
                if (null != document)
                {
                    if (mIFCPalette != null)
                    {
                        if (!mDocIFCCtrlPairs.ContainsKey(document))
                        {
                            //创建IFCControl
                            CreateIFCControl(document);
                        }
                        // The swap happens only on a document change, so the same control is not
                        // cleared and re-added on every activation or show. The size is still
                        // applied each time.
                        if (mCurIFCCtrlDoc != document)
                        {
                            //切换IFCControl
                            mIFCPalette.SwitchChildControl(mDocIFCCtrlPairs[document]);
                            //设置当前的IFC Control
                            mCurIFCCtrlDoc = document;
                        }

                        AdjustIFCControlSize();
                    }
                }
            }

            internal void CreateIFCControl(Document document)
            {
                if (null != document)
                {
                    var ifcControl = new IFCControl(document);
                    // Add throws on a duplicate key, so callers check ContainsKey first, as
                    // SwitchIFCControl does.
                    mDocIFCCtrlPairs.Add(document, ifcControl);
                }
            }

            internal void RemoveIFCControl(Document document)
            {
                if (null != document)//a disposed document reads as null
                {
                    if (mIFCPalette != null)
                    {
                        // The palette is emptied before the control's data is cleared and its
                        // entry dropped. mCurIFCCtrlDoc is not reset, so CurIFCControl then
                        // returns null because the lookup fails. A later activation of another
                        // document swaps a new control in.
                        if (mDocIFCCtrlPairs.ContainsKey(document))
                        {
                            //从界面清（对应文档）除树结构
                            mIFCPalette.ClearChildren();

                            //清除控件掩护的数据
                            mDocIFCCtrlPairs[document]?.Clear();
                            //从字典移除(document和对应的ifc control)数对
                            mDocIFCCtrlPairs.Remove(document);
                        }
                    }
                }
            }
            internal void LoadStructure()
            {
            }


        }
}
