// eMIS.Web eToolbar: Render writes each button's hover and click handlers inline; nothing more runs here.
